using UnityEngine;

public class CourtController : MonoBehaviour
{
    public SpeedMeter[] speedMeter;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetServeSpeed(int value)
    {
        for(int i = 0; i < speedMeter.Length; i++)
        {
            speedMeter[i].SetValue(value);
        }
    }
}
