/*
 * Fills the sibling tk2dTextMesh with the string looked up by StringID in LocalizationManager,
 * applying the chosen casing. The text is set on Awake and set again on a later OnEnable only if
 * CommonScript's language index has changed. The stored lastLang is what decides whether a
 * re-enable needs a refresh.
 */
using System.Threading;
using System.Globalization;

using UnityEngine;
using System;

public class SetLocalizedText : MonoBehaviour {
	public string StringID;
	int lastLang;
	public CASE_TYPE caseType = CASE_TYPE.UPPER_FIRST;
	
	void Awake()
	{
		lastLang = CommonScript.i.language;
		LocalizeText ();
	}

	void OnEnable()
	{
		// Inactive objects miss a language change, so re-enabling compares the remembered index
		// and refreshes only when it differs.
		if (lastLang != CommonScript.i.language)
		{
			LocalizeText ();
			lastLang = CommonScript.i.language;
		}
	}

	void LocalizeText() {
		if (caseType == CASE_TYPE.UPPER_FIRST)
		{
			// The text is lowercased first because ToTitleCase leaves all-caps words unchanged.
			// For example, "NEW GAME" becomes "new game" and then "New Game". The Replace turns
			// literal backslash-n sequences from the table into real line breaks.
			GetComponent<tk2dTextMesh>().text = Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(LocalizationManager.i.GetText(StringID).Replace("\\n", "\n").ToLower());
		}
		else if (caseType == CASE_TYPE.UPPER)
		{
			GetComponent<tk2dTextMesh>().text = LocalizationManager.i.GetText(StringID).Replace("\\n", "\n").ToUpper();
		}
		else if (caseType == CASE_TYPE.LOWER)
		{
			GetComponent<tk2dTextMesh>().text = LocalizationManager.i.GetText(StringID).Replace("\\n", "\n").ToLower();
		}
		else
		{
			GetComponent<tk2dTextMesh> ().text = LocalizationManager.i.GetText (StringID).Replace("\\n", "\n");
		}
	}
}
