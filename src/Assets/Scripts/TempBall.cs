/*
 * Moves a short-lived ball each frame under its own gravity. The ball bounces at a fixed floor
 * height, is pushed back off the active court's rectangle, and fades out and destroys itself about
 * three seconds after spawning. SetValues supplies the launch vectors, but Awake starts the fade
 * whether or not SetValues is ever called.
 */
using UnityEngine;
using System.Collections;

public class TempBall : MonoBehaviour
{

    [HideInInspector]
    public Vector3 velocityVector;
    [HideInInspector]
    public Vector3 shotDirection;
    [HideInInspector]
    public float shotSpeed;
    [HideInInspector]
    public float gravity;
    public MeshRenderer meshRenderer;
    private Vector3 newPos;
    private Vector3 lastPos;
    private Rect courtBounds;
    // Use this for initialization
    void Awake()
    {
        gravity = 5;
        StartCoroutine(FadeOut());
    }

    // Update is called once per frame
    void Update()
    {
        UpdateBall();
        CheckCourtBounds();
    }

    public void UpdateBall()
    {
        lastPos = transform.position;
        velocityVector += Vector3.down * gravity * Time.deltaTime;
        // The effective velocity is velocityVector minus a separate drift term, shotDirection *
        // shotSpeed. The bounds check and the floor bounce damp the two parts independently.
        newPos = transform.position + (velocityVector - shotDirection * shotSpeed) * Time.deltaTime;
        transform.position = newPos;
        // The floor sits at y = 0.03. The ball is lifted back onto it, and the whole velocity
        // vector (not just y) is reversed and scaled by 0.8. shotSpeed also loses 5% per bounce.
        if (transform.position.y <= 0.03f)
        {
            transform.position += (0.03f - transform.position.y) * Vector3.up;
            velocityVector = velocityVector * -0.8f;
            shotSpeed = shotSpeed * 0.95f;
        }
    }

    private void CheckCourtBounds()
    {
        courtBounds = CommonScript.i.gameController.courtBounds[CommonScript.i.activeCourt];
        // The court Rect uses x and width for world x, and y and height for world z. Crossing an
        // edge flips that axis of shotDirection at 20% strength and restores last frame's
        // position, so the ball never stays outside.
        if (transform.position.z <= courtBounds.y || transform.position.z >= courtBounds.y + courtBounds.height)
        {
            shotDirection = new Vector3(shotDirection.x, shotDirection.y, -shotDirection.z * 0.2f);
            transform.position = lastPos;
        }
        if (transform.position.x <= courtBounds.x || transform.position.x >= courtBounds.x + courtBounds.width)
        {
            shotDirection = new Vector3(-shotDirection.x * 0.2f, shotDirection.y, shotDirection.z);
            transform.position = lastPos;
        }
    }

    public void SetValues(Vector3 _velocityVector, Vector3 _shotDirection, float _shotSpeed)
    {
        velocityVector = _velocityVector;
        shotDirection = _shotDirection;
        shotSpeed = _shotSpeed;
    }

    IEnumerator FadeOut()
    {
        yield return new WaitForSeconds(3);
        float fade = 1;
        while (fade > 0)
        {
            fade -= 0.05f;
            meshRenderer.material.color = new Color(1, 1, 1, fade);
            yield return new WaitForSeconds(.03f);
        }
        // Reading meshRenderer.material gives this renderer its own material instance, so that
        // instance is destroyed along with the object.
        Destroy(meshRenderer.material);
        Destroy(gameObject);
    }
}
