using UnityEngine;
using UnityEngine.UI;

public class ScoreCounter : MonoBehaviour
{
    public GameObject scoreText;
    Text txt;
    public uint score;
    float dtCounter;
    // Start is called before the first frame update
    void Start()
    {
        txt = scoreText.GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        if(GetComponent<StateMachine>().gameRunning)
        {
            dtCounter += Time.deltaTime;
        }
        // Whole seconds become points and the remainder carries over, so a 2.3 s frame adds 2 and
        // keeps 0.3.
        while(dtCounter >= 1.0f)
        {
            dtCounter--;
            score++;
        }
        txt.text = "Score: " + score.ToString();
    }
}
