/*
 * Moves and flips the player from keyboard or axis input, jumps with an impulse when grounded, and
 * shows the static score on a UI text every frame. Ground and hiding state come from collision and
 * trigger callbacks, so controller_input reads values set on earlier physics steps. Is_Hidden and
 * score are static, and other scripts read or change them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Player_control : MonoBehaviour
{
    public static float score = 0;

    public float speed = 1f;
    public float jump_power = 1f;

    private bool onGround;
    public static bool Is_Hidden;
    private bool is_jumping;
    private bool look_right = true;

    private AudioSource audio;
    private Animator animator;

    public Text countText;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        audio = GetComponent<AudioSource>();

        score = 0;
    }

    // Update is called once per frame
    void Update()
    {   

        controller_input();
        SetCountText();

    }

    void controller_input()
    {

        if(Input.GetKey(KeyCode.RightArrow) || Input.GetAxis("Horizontal") > 0){
            
            if(!look_right){
                // Rotating 180 degrees about y mirrors the sprite, and the look_right flag keeps
                // this to one rotation per turn.
                transform.Rotate(0,180,0);
            }

            look_right = true;
            animator.SetBool("walk",true);
            transform.Translate(Vector3.right * speed * Time.deltaTime);
            
        }
        else if(Input.GetKey(KeyCode.LeftArrow) || Input.GetAxis("Horizontal") < 0){
            
            if(look_right)
                {
                    transform.Rotate(0,180,0);
                } 
           
            look_right = false;
            animator.SetBool("walk",true);
            // After the flip, local right points to world left, and Translate works in local space
            // by default, so negating left moves the player left on screen.
            transform.Translate(Vector3.left*speed * Time.deltaTime * -1f);
        }
        else{animator.SetBool("walk",false);}     
                

        if((Input.GetKeyDown("space") && onGround == true) || (Input.GetButtonDown("Jump") && onGround == true))
        {
            audio.Play();
            GetComponent<Rigidbody2D>().AddForce(new Vector2(0,jump_power), ForceMode2D.Impulse);
            animator.SetBool("jump",true);
            is_jumping = true;
        }

        else if(is_jumping && !onGround)
        {
            // Once airborne the jump flag clears, so the jump animation is reset only on the next
            // grounded frame, in the branch below.
            is_jumping = false;
        }
        else if(!is_jumping && onGround == true)
        {
            animator.SetBool("jump",false);
        }

    }

        void OnCollisionStay2D(Collision2D coll) {
		if( coll.gameObject.tag == "Flore" )
			onGround = true;

        if( coll.gameObject.tag == "Enemy"){
            // Static fields survive a scene load, so the wave is reset before Level is reloaded.
            WaveController.enemy_wave = false;
            SceneManager.LoadScene("Level");
            Debug.Log("GAME OVER");
        }
	    }

        void OnCollisionExit2D(Collision2D coll) {
		if( coll.gameObject.tag == "Flore" )
			onGround = false;
	    }

        void OnTriggerEnter2D(Collider2D other)
        {
            if(other.gameObject.tag == "Hide")
            {
            Is_Hidden = true;             
            }
        }
        void OnTriggerExit2D(Collider2D other)
        {
            if(other.gameObject.tag == "Hide")
            {
            Is_Hidden = false; 
            }
        }

        void SetCountText()
        {
            countText.text = "Score: " + score.ToString();
        }

        
}
