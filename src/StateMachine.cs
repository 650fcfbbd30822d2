/*
 * Turns player input into the runner's run state, speed, slide and jump flags, and lane, then
 * hands them to the Animator each frame. Speed rises slowly over time but is zeroed while the game
 * is stopped, and a click starts the run only while the HitManager on the same object reports
 * positive hp.
 */
using UnityEngine;

public class StateMachine : MonoBehaviour
{
    public float speed = 1.0f;
    Animator animator;
    public GameObject leftrightcontroller;
    public int lrbalance = 0;
    int lrdelay = 0;
    public bool sliding = false;
    public bool gameRunning = false;
    public bool jumping = false;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        speed += Time.deltaTime * 0.03f;
        if (!gameRunning) 
            speed = 0.0f;
        speed += Input.GetAxis("Mouse ScrollWheel") * 0.2f;
        if(Input.GetAxis("Vertical") < 0 && sliding == false)
        {
            sliding = true;
        }
        else if(Input.GetAxis("Vertical") >= 0 && sliding == true)
        {
            sliding = false;
        }
        if (Input.GetAxis("Vertical") > 0 && jumping == false)
        {
            jumping = true;
        }
        else if (Input.GetAxis("Vertical") <= 0 && jumping == true)
        {
            jumping = false;
        }
        if (Input.GetButtonDown("Fire1") && gameRunning == false && GetComponent<HitManager>().hp > 0)
        {
            gameRunning = !gameRunning;
            speed += 0.5f;
        }
                
        animator.SetBool("GameRunning", gameRunning);
        animator.SetBool("Sliding", sliding);
        animator.SetFloat("speed", speed);
        animator.SetBool("Jumping", jumping);
        // The delay is counted in frames, so a held key changes lane once per 20 frames.
        if (lrdelay > 0)
            lrdelay--;
        if (lrdelay == 0)
        {
            if (Input.GetAxis("Horizontal") > 0)
            {
                // Positive horizontal input lowers the balance.
                lrbalance--;
                lrdelay = lrdelay + 20;
            }else if (Input.GetAxis("Horizontal") < 0)
            {
                lrbalance++;
                lrdelay = lrdelay + 20;
            }
        }
        // Keeps three lanes, -1, 0 and 1; from 1, a further left press still yields 1.
        lrbalance = Mathf.Clamp(lrbalance, -1, 1);
        Vector3 pos = leftrightcontroller.GetComponent<Transform>().position;
        // The lane value becomes the world z position directly.
        pos.z = lrbalance;
        leftrightcontroller.GetComponent<Transform>().SetPositionAndRotation(pos, leftrightcontroller.GetComponent<Transform>().rotation);
     }
}
