/*
 * Drives the training menu. On enable it draws four stat bars from player.stats, where 5 is the
 * top level. Each Practice button opens a second panel with that stat's name, its cost and a
 * preview bar one level higher, and StartTraining pays the cost and loads a training game. The
 * panel slides between two local x positions over 0.3 s, driven by Update whenever ShowTable2 or
 * HideTable2 resets animDuration. The chosen stat index is kept in CommonScript.i.trainingType,
 * which StartTraining reads, so a Practice call has to come first.
 */
using UnityEngine;

public class Training : MonoBehaviour {
	
	[HideInInspector]
	public bool table2show;
	
	public Transform table2;
	/// <summary>
	/// Shown x position of the second panel. The hidden position, table2X2, is taken from its scene
	/// position in Awake.
	/// </summary>
	private float table2X1 = 2.420181f;
	private float table2X2;
	
	public tk2dTextMesh txtTrainingType;
	public tk2dTextMesh txtGain;
	public tk2dTextMesh txtCost;
	
	private float table2Target;
	private float animStartPos;
	private float animDuration;
	private float animTargetDuration = 0.3f;
	
	public tk2dSlicedSprite[] sprBarValue;
	public tk2dSlicedSprite[] sprBarUpgrade;
	
	public GameObject trainingBtnBack;
	
	// Use this for initialization
	void Awake () {
		table2X2 = table2.localPosition.x;
		table2Target = table2X2;
		// An animDuration equal to the target duration means idle, so nothing slides at startup.
		animDuration = animTargetDuration;
	}
	
	void Start () {
		
	}
	
	void OnEnable () {
		
		for(int i = 0; i < 4; i++){
			// A maxed stat gets a full bar, a recolored greyscale button and a COMPLETED label.
			if(CommonScript.i.player.stats[i] == 5){
				sprBarValue[i].SetSprite("bar_full");
				transform.Find("Table1/item" + (i+1) + "/BtnTrain/ButtonGraphic").gameObject.GetComponent<tk2dSlicedSprite>().SetSprite("play_button_greyscale");
				transform.Find("Table1/item" + (i+1) + "/BtnTrain/ButtonGraphic").gameObject.GetComponent<tk2dSlicedSprite>().color = new Color(78f/255f, 182f/255f, 100f/255f, 1);
				transform.Find("Table1/item" + (i+1) + "/BtnTrain/ButtonGraphic/Text").gameObject.GetComponent<tk2dTextMesh>().text = LocalizationManager.i.GetText("COMPLETED").ToUpper();
			}
			else{
				transform.Find("Table1/item" + (i+1) + "/BtnTrain/ButtonGraphic/Text").gameObject.GetComponent<tk2dTextMesh>().text = LocalizationManager.i.GetText("TRAIN").ToUpper();
			}
			// Bar width is 716 * level * 0.2; for example, level 3 gives 429.6 by 31.
			sprBarValue[i].dimensions = new Vector2(716f * (CommonScript.i.player.stats[i] * 0.2f), 31);
			sprBarUpgrade[i].gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(animDuration < animTargetDuration){
			animDuration += Time.deltaTime;
			// Mathf.SmoothStep clamps its ratio, so the final frame lands exactly on table2Target
			// even if animDuration overshoots.
			table2.localPosition = new Vector3(Mathf.SmoothStep(animStartPos, table2Target, animDuration / animTargetDuration), table2.localPosition.y, table2.localPosition.z);
		}
	}
	
	public void Practice1(){
		// Maxed stats do nothing. The cost shown is trainingCost indexed by the current level.
		if(CommonScript.i.player.stats[0] >= 5) return;
		txtTrainingType.text = LocalizationManager.i.GetText("ACCURACY").ToUpper();
		txtCost.text = "$ " + CommonScript.i.GetMoneyString(CommonScript.i.trainingCost[CommonScript.i.player.stats[0]]);
		ShowTable2();
		SetTrainingType(0);
	}
	
	public void Practice2(){
		if(CommonScript.i.player.stats[1] >= 5) return;
		txtTrainingType.text = LocalizationManager.i.GetText("POWER").ToUpper();
		txtCost.text = "$ " + CommonScript.i.GetMoneyString(CommonScript.i.trainingCost[CommonScript.i.player.stats[1]]);
		ShowTable2();
		SetTrainingType(1);
	}
	
	public void Practice3(){
		if(CommonScript.i.player.stats[2] >= 5) return;
		txtTrainingType.text = LocalizationManager.i.GetText("ENDURANCE").ToUpper();
		txtCost.text = "$ " + CommonScript.i.GetMoneyString(CommonScript.i.trainingCost[CommonScript.i.player.stats[2]]);
		ShowTable2();
		SetTrainingType(2);
	}
	
	public void Practice4(){
		if(CommonScript.i.player.stats[3] >= 5) return;
		txtTrainingType.text = LocalizationManager.i.GetText("SPEED").ToUpper();
		txtCost.text = "$ " + CommonScript.i.GetMoneyString(CommonScript.i.trainingCost[CommonScript.i.player.stats[3]]);
		ShowTable2();
		SetTrainingType(3);
	}
	
	/// <summary>
	/// The selected stat's upgrade bar is sized to the next level; for example, level 2 gives 716 *
	/// 0.6 = 429.6. Bars for the other stats are set to zero width but not deactivated.
	/// </summary>
	private void SetTrainingType(int _type){
		CommonScript.i.trainingType = _type;
		if(CommonScript.i.player.stats[_type] < 5){
			for(int i = 0; i < 4; i++){
				if(_type == i){
					sprBarUpgrade[i].gameObject.SetActive(true);
					sprBarUpgrade[i].dimensions = new Vector2(716f * ((CommonScript.i.player.stats[i]+1) * 0.2f), 31);
				}
				else{
					sprBarUpgrade[i].dimensions = new Vector2(0, 31);
				}
			}
		}
	}
	
	private void UnselectTraining(){
		for(int i = 0; i < 4; i++){
			sprBarUpgrade[i].dimensions = new Vector2(0, 31);
			sprBarUpgrade[i].gameObject.SetActive(false);
		}
	}
	
	public void ShowTable2(){
		// This guard keeps repeated clicks from restarting the slide. Starting from the current x
		// keeps a reversal mid-slide continuous.
		if(table2Target != table2X1){
			animDuration = 0;
			table2Target = table2X1;
			animStartPos = table2.localPosition.x;
			table2show = true;
			
			trainingBtnBack.SetActive(true);
		}
	}
	
	public void HideTable2(){
		if(table2Target != table2X2){
			animDuration = 0;
			table2Target = table2X2;
			animStartPos = table2.localPosition.x;
			table2show = false;
			// Hiding the panel also clears every preview bar.
			UnselectTraining();
			
			trainingBtnBack.SetActive(false);
		}
	}
	
	public void StartTraining(){
		// The price is the same current-level entry shown by the Practice call. LoadGame runs as a
		// coroutine on this component.
		if(CommonScript.i.playerMoney >= CommonScript.i.trainingCost[CommonScript.i.player.stats[CommonScript.i.trainingType]]){
			CommonScript.i.SpentMoney(CommonScript.i.trainingCost[CommonScript.i.player.stats[CommonScript.i.trainingType]]);
			CommonScript.i.training = true;
			CommonScript.i.gameType = CommonScript.GAME_TRAINING;
			StartCoroutine(CommonScript.i.menuController.LoadGame());
		}
		else{
			// Without enough money, nothing is spent and only the no-money object is shown.
			CommonScript.i.menuController.objNoMoney.SetActive(true);
		}
	}
	
	public void TrainingBack(){
		CommonScript.i.menuController.BackClicked();
	}
}
