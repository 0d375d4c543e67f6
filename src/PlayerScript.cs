/*
 * Drives a 2D player character. Each physics tick it turns the held arm toward the mouse and
 * mirrors the body, probes for ground with downward rays, moves and jumps, and edits tiles under
 * the cursor while mouse buttons are held. Each frame it picks an animation from the ground flag
 * and input stored by the physics tick, and reads the tile number to place from a UI input field.
 * Horizontal motion uses its own velocity applied through the transform, while vertical motion
 * goes through the Rigidbody2D.
 */
using UnityEngine;
using Unity.VisualScripting;
using UnityEngine.UI;

public class PlayerScript : MonoBehaviour
{
    // Variables de referencia
    private Rigidbody2D rb2D;
    private Animator animator;
    private BoxCollider2D bc2D;

    /// <summary>
    /// Must carry a ProceduralTiles component; tile edits are passed to it with the cursor's world
    /// position.
    /// </summary>
    [SerializeField] private GameObject worldGen;

    //variables de controles
    [Header("Controles : ")]
    [SerializeField] private KeyCode upKeyCode;
    [SerializeField] private KeyCode downKeyCode;
    [SerializeField] private KeyCode leftKeyCode;
    [SerializeField] private KeyCode rightKeyCode;
    [SerializeField] private KeyCode InteractKeyCode;
    [SerializeField] private KeyCode JumpKeyCode;
    [SerializeField] private KeyCode sprintKeyCode;
    [SerializeField] private MouseButton leftMouseButton;
    [SerializeField] private MouseButton rightMouseButton;

    //Variables del movimeinto
    [Header("Variables de Movimiento : ")]
    [SerializeField] private float speed;
    [Header("Variables de Movimiento : ")]
    [SerializeField] private float sprintSpeed;
    [SerializeField] private float walkAcceleration;
    [SerializeField] private float groundDeceleration;
    [SerializeField] private float airAcceleration;
    [SerializeField] private float airDeceleration;

    
    /// <summary>
    /// Only x is ever written and it is applied by transform.Translate, so y stays zero and gravity
    /// and jumps come from rb2D alone.
    /// </summary>
    private Vector2 velocity;
    private float moveInput;
    private bool grounded;

    //Variables de salto
    [Header("Variables de Salto : ")]
    [SerializeField] private LayerMask layerForJump;
    [SerializeField] private float jumpHeight;
    [SerializeField] private float extendRayCast;
    /// <summary>
    /// True only while the jump key has stayed held since the player last touched ground; once
    /// released it cannot become true again until grounded.
    /// </summary>
    private bool holdJump;

    //Animaciones
    private int idle = Animator.StringToHash("Idle");
    private int walk = Animator.StringToHash("Walk");
    private int reverseWalk = Animator.StringToHash("ReverseWalk");
    private int jumpUp = Animator.StringToHash("JumpUp");
    private int jumpMax = Animator.StringToHash("JumpMax");
    private int jumpDown = Animator.StringToHash("JumpDown");
    private int shoot = Animator.StringToHash("Shoot");
    private int run = Animator.StringToHash("Run");
    private int reverseRun = Animator.StringToHash("ReverseRun");

    
    

    [Header("Animaciones : ")]
    [SerializeField] private bool activeMetalBall;
    [SerializeField] private bool handEquipped;
    [SerializeField] private GameObject staticFrontArm;
    [SerializeField] private GameObject staticBackArm;
    [SerializeField] private GameObject head;
    [SerializeField] private GameObject handObject;
    [SerializeField] private SpriteRenderer MetalBall;
    /// <summary>
    /// Hash of the state to play; it is kept between frames, so airborne vertical speeds near zero
    /// leave the previous state playing.
    /// </summary>
    private int state;
    /// <summary>
    /// Set by Rotate when the cursor is left of the player; it decides between forward and reverse
    /// walk cycles.
    /// </summary>
    private bool aimBackWards;

    //Tilebase
    [SerializeField] private int tile;
    [SerializeField] private GameObject tileText;


    void Start()
    {
        rb2D = GetComponent<Rigidbody2D>();
        bc2D = GetComponent<BoxCollider2D>();
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        Animations();
        // Parsed every frame; text that is not an integer leaves the previous tile number in
        // place.
        if (int.TryParse(tileText.GetComponent<InputField>().text, out int parsedTile)) {
            tile = parsedTile;
        }

    }

    void FixedUpdate()
    {
        // Runs first so facing and aimBackWards match the cursor before movement, and grounded is
        // refreshed before movement picks acceleration and jump.
        rotateArms();

        grounded = IsGrounded();

        if (Input.GetKey(sprintKeyCode)) {
            movement(sprintSpeed);
        }
        else {
            movement(speed);
        }

        // Held buttons act on every physics tick, not once per click.
        if (Input.GetMouseButton(0)) {
            BreakBlock();
        }

        if (Input.GetMouseButton(1)) {
            SetTile(tile);
        }
    }

    void BreakBlock() {
        Vector2 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        worldGen.GetComponent<ProceduralTiles>().DeleteTile(mousePosition);
    }

    void SetTile(int tile) {
        Vector2 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        worldGen.GetComponent<ProceduralTiles>().SetTile(tile, mousePosition);
    }
     /// <summary>
     /// Reads moveInput and grounded as last written in FixedUpdate. Moving in the facing direction
     /// plays walk or run, moving against it plays the reverse cycle, and the sprint key picks run.
     /// Airborne, vertical speed above 1 plays the rising state, between 0.1 and 1 the apex, below
     /// -0.1 falling; any other speed, including exactly 1, keeps the last state.
     /// </summary>
     void Animations() {
        
        if (grounded) {

            if (moveInput > 0) {

                if (aimBackWards) {
                    if (Input.GetKey(sprintKeyCode)) {
                        state = reverseRun;
                    }
                    else
                    {
                        state = reverseWalk;
                    }

                }
                else if (Input.GetKey(sprintKeyCode)) {
                    state = run;
                }else{
                    state = walk;
                }
            
            }

            else if (moveInput < 0) {

                if (aimBackWards) {
                    if (Input.GetKey(sprintKeyCode)) {
                        state = run;
                    }else {
                        state = walk;
                    }
                    
                }
                else if (Input.GetKey(sprintKeyCode)) {
                    state = reverseRun;
                }
                else 
                {
                    state = reverseWalk;
                }
            }
            else {
                state = idle;
            }
        }
        else if (rb2D.velocity.y > 1) {
            state = jumpUp;
        }else if (rb2D.velocity.y > 0.1 && rb2D.velocity.y < 1) {
            state = jumpMax;
        }else if (rb2D.velocity.y < -0.1) {
            state = jumpDown;
        }

        animator.CrossFade(state, 0f, 0);
    }

    /// <summary>
    /// Takes the target speed, so sprinting only raises the value MoveTowards approaches; for
    /// keyboard axes GetAxisRaw gives -1, 0 or 1 with no smoothing.
    /// </summary>
    void movement(float speed)
    {
        // move
        moveInput = Input.GetAxisRaw("Horizontal");

        float acceleration = grounded ? walkAcceleration : airAcceleration;
        float deceleration = grounded ? groundDeceleration : airDeceleration;

        if (moveInput != 0)
        {
            // Steps velocity.x toward the target by at most acceleration times the tick length:
            // with acceleration 50 and a 0.02 s tick it gains 1 per tick, reaching 5 from rest in
            // five ticks.
            velocity.x = Mathf.MoveTowards(velocity.x, speed * moveInput, acceleration * Time.fixedDeltaTime);
        }
        else
        {
            velocity.x = Mathf.MoveTowards(velocity.x, 0, deceleration * Time.fixedDeltaTime);
            state = idle;
        }

        // Landing rearms the jump; the next check keeps it only if the jump key is down, so
        // holding the key while landing jumps again at once.
        if (grounded) {
            holdJump = true;
        }

        //jump
        if (Input.GetKey(JumpKeyCode) && holdJump)
        {
            holdJump = true;
        }else{
            holdJump = false;
        }

        // While holding on the ground, vertical speed is set to jumpHeight, which is a speed, not
        // a height. After release any upward speed is halved each tick, so a short press gives a
        // lower jump.
        if(holdJump && grounded){
            rb2D.velocity = new Vector2(rb2D.velocity.x, jumpHeight);
        }else if (!holdJump) {
            if(rb2D.velocity.y > 0)
            {
                rb2D.velocity = new Vector2(rb2D.velocity.x, rb2D.velocity.y / 2);
            }
            holdJump = false;
        }

        transform.Translate(velocity * Time.fixedDeltaTime);
    }

    /// <summary>
    /// The body is mirrored even with no hand equipped; only the hand rotation depends on
    /// handEquipped.
    /// </summary>
    void rotateArms() {
        float angle = MouseDirectionAngle();
        angle = Rotate(angle);
        if (handEquipped)
        {
            handObject.transform.localRotation = Quaternion.Euler(0, 0, angle);
        }
    }

    /// <summary>
    /// Cursor angles strictly between 90 and 270 face the character left: x scale becomes -1, the
    /// metal ball sprite flips, and the angle becomes 180 minus it, so 135 gives 45 and 200 gives
    /// -20 in the mirrored frame.
    /// </summary>
    float Rotate(float angle) {
        if (angle > 90 && angle < 270)
        {
            aimBackWards = true;
            angle = 180 - angle;
            transform.localScale = new Vector3(-1, transform.localScale.y);
            MetalBall.flipX = true;
            
        }
        else {
           aimBackWards = false;
           transform.localScale = new Vector3(1, transform.localScale.y);
           MetalBall.flipX = false;
        }
        return angle;
    }

    /// <summary>
    /// Atan2 gives -180 to 180 degrees; negatives get 360 added, so a cursor straight below yields
    /// 270 rather than -90, and results lie in 0 to 360.
    /// </summary>
    float MouseDirectionAngle() {
        
        float deltaX = Camera.main.ScreenToWorldPoint(Input.mousePosition).x - transform.position.x;
        float angle = Mathf.Atan2(Camera.main.ScreenToWorldPoint(Input.mousePosition).y - transform.position.y, deltaX) * Mathf.Rad2Deg;
        
        if(angle < 0) {
            angle = angle + 360;
        }

        return angle;
    }

    /// <summary>
    /// Casts up to three downward rays of length extendRayCast from the collider's bottom centre,
    /// bottom-left and bottom-right corners, against layerForJump only. Each later ray is cast only
    /// if the one before missed, and any hit counts as grounded.
    /// </summary>
    private bool IsGrounded() { 
        //utilizar el boxcollider2d
        RaycastHit2D hit = Physics2D.Raycast(new Vector2(bc2D.bounds.center.x, bc2D.bounds.center.y - bc2D.bounds.extents.y), Vector2.down, extendRayCast, layerForJump);
        Debug.DrawRay(new Vector3(bc2D.bounds.center.x, bc2D.bounds.center.y - bc2D.bounds.extents.y), Vector2.down * extendRayCast, Color.red);

        if (hit.collider == null)
        {
            hit = Physics2D.Raycast(new Vector2(bc2D.bounds.center.x - bc2D.bounds.extents.x, bc2D.bounds.center.y - bc2D.bounds.extents.y), Vector2.down, extendRayCast, layerForJump);
            Debug.DrawRay(new Vector3(bc2D.bounds.center.x - bc2D.bounds.extents.x, bc2D.bounds.center.y - bc2D.bounds.extents.y), Vector2.down * extendRayCast, Color.green);


        }

        if (hit.collider == null)
        {
            hit = Physics2D.Raycast(new Vector2(bc2D.bounds.center.x + bc2D.bounds.extents.x, bc2D.bounds.center.y - bc2D.bounds.extents.y), Vector2.down, extendRayCast, layerForJump);
            Debug.DrawRay(new Vector3(bc2D.bounds.center.x + bc2D.bounds.extents.x, bc2D.bounds.center.y - bc2D.bounds.extents.y), Vector2.down * extendRayCast, Color.green);


        }

        return hit.collider != null;
    }

    /// <summary>
    /// Moves to fixed world coordinates with z set to zero; the rigidbody's speed and the tracked
    /// velocity are left unchanged.
    /// </summary>
    public void reposition() {
        gameObject.transform.position = new Vector3(50f, 100f);
    }
}
