/*
 * Moves the player from raw Horizontal and Vertical input. When the player hits a Dokument
 * collider, it turns to face the contact, plays its signing triggers, hides the document and adds
 * its Points to ZebranePodpisy, which GamePlayControler reads each frame. Positive and negative
 * points also build up in separate sums, and each sum that reaches 100 or -100 raises its event
 * and resets.
 */
using UnityEngine;

public class PlayerControlerScript : MonoBehaviour
{   	
	public float maxSpeed;
	
	Rigidbody2D rigidbodyPlayer;
    Collider2D playerCollider;
	Animator animatorPlayer;
	bool lookAtRight = true;
    public int ZebranePodpisy;
    int tempBonusPoint;
    int tempNegativeBonusPoint;
    public delegate void PointsAction();
    public event PointsAction OnBonusPoints;
    public event PointsAction OnNegativeBonusPoints;

	void Awake(){
		rigidbodyPlayer = GetComponent<Rigidbody2D> ();
		animatorPlayer = GetComponent<Animator> ();        
        playerCollider = GetComponent<Collider2D>();
        ZebranePodpisy = 0;
	}
	
	void FixedUpdate () {
		float horizontal = Input.GetAxisRaw ("Horizontal");
		float vertical = Input.GetAxisRaw ("Vertical");
		
		if (horizontal != 0 || vertical != 0)
        {			
            animatorPlayer.SetTrigger("Move");
		}
		else{
            animatorPlayer.SetTrigger("Idle");
		}
		// Input is not normalised, so diagonal movement runs about 1.41 times maxSpeed.
		rigidbodyPlayer.velocity = new Vector2 (horizontal * maxSpeed, vertical * maxSpeed);
	}
	
	
	private void OnCollisionEnter2D(Collision2D collision)
	{
		Collider2D other = collision.collider;
        
        if (other.name == "Dokument")
		{
			var kolizja = collision.contacts[0].point;
			var center = playerCollider.bounds.center.x;
			// A contact right of the collider's centre means facing right; the sprite flips only
			// when the facing changes.
			bool newLookAtRight = kolizja.x > center;
			if(newLookAtRight && !lookAtRight){
				Flip();
				lookAtRight = true;
			}else if(!newLookAtRight && lookAtRight){
				Flip();
				lookAtRight = false;
			}
			
            animatorPlayer.SetTrigger("Podpis");

            var animatorDokument = other.GetComponent<Animator>();
            animatorDokument.SetTrigger("znikanie");
            
            // Deactivating the parent hides the whole document, including this child collider.
            other.transform.parent.gameObject.SetActive(false);

            var dokController = other.GetComponentInChildren<DocumentsController>(true);
            ZebranePodpisy += dokController.Points;
            if (dokController.Points > 0)
            {
                tempBonusPoint += dokController.Points;
            }
            if (dokController.Points < 0)
            {
                tempNegativeBonusPoint += dokController.Points;
            }
            
            // Three 40-point documents bring the sum to 120, which fires the event once and resets
            // to 0, so the extra 20 is lost.
            if (tempBonusPoint >= 100)
            {
                if (OnBonusPoints != null)
                    OnBonusPoints();
                tempBonusPoint = 0;
            }
            if (tempNegativeBonusPoint <= -100)
            {
                if (OnNegativeBonusPoints != null)
                    OnNegativeBonusPoints();
                tempNegativeBonusPoint = 0;
            }            
		}
		
	}
	
	 void Flip()
     {
         //obracamy sprite wokol osi y
         Vector3 theScale = transform.localScale;
         theScale.x *= -1;
         transform.localScale = theScale;
     }

}
