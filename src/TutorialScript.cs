using UnityEngine;

public class TutorialScript : MonoBehaviour {
    private void Awake() {        
    }

    private void OnTriggerEnter2D(Collider2D coll) {
        BulletAxe bullet = coll.GetComponent<BulletAxe>();
        // Only colliders carrying a BulletAxe trigger the tutorial; anything else passes through
        // unchanged.
        if (bullet != null) {
            bullet.setCoolDown(1000f);
            Rigidbody2D rigidbody2D = coll.GetComponent<Rigidbody2D>();
            if (rigidbody2D != null) {
                // Making the body kinematic and zeroing its velocity leaves the axe stuck where it
                // hit, since physics stops moving it.
                rigidbody2D.isKinematic = true;
                rigidbody2D.freezeRotation = true;
                rigidbody2D.velocity = new Vector2(0,0);
            }
            Messenger.Broadcast("TutorActivate");
            // Disabling this trigger after broadcasting means the tutorial fires only once.
            gameObject.SetActive(false);
        }
    }
}
