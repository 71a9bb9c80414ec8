/*
 * Aims the player's weapon at the mouse and fires, but only on the client that owns this
 * PhotonView. Each fixed step it rotates and flips the sprite toward the cursor, then tries the
 * right-click spell and the left-click shot. Both attacks share one cooldown, fire_rate1, and both
 * are spawned through PhotonNetwork so every client sees them. The sprite's flipY is synced to
 * other clients through OnPhotonSerializeView.
 */
using UnityEngine;
using UnityEngine.UI;


    public class WeaponScript :  MonoBehaviour
    {
        private PhotonView view;
        private Camera cam;
        /// <summary>
        /// Value the shared cooldown is reset to after any shot. Since fire_rate1 drops by 0.1 per
        /// fixed step, a value of 1 gives ten fixed steps between shots.
        /// </summary>
        public float fire_rate = 1f;
        /// <summary>
        /// Countdown shared by the spell and the projectile. A shot is allowed once it is at or
        /// below zero.
        /// </summary>
        public float fire_rate1 = 1f;
        public Color projectille_color = Color.white;
        public AudioSource weapon_projectille_sound;
        public AudioClip sound1, sound2, sound3, sound4;
        public GameObject currentweapon;
        public GameObject projectile_sprite;
        public GameObject spell;
        private PlayerScript player;
        void Awake()
        {
            // get refs
            view = GetComponent<PhotonView>();
            cam = Camera.main;
            // The PlayerScript on a parent object holds the mana that the spell spends.
            player = GetComponentInParent<PlayerScript>();
        }

        void FixedUpdate()
        {
            if (view.isMine)
            {
                Vector3 touchspace = Input.mousePosition;
                // ScreenToWorldPoint needs a depth in front of the camera, so z sets how far from
                // the camera the cursor point is placed.
                touchspace.z = 20f;
                Vector2 cursor_position = cam.ScreenToWorldPoint(touchspace);
                //Direction
                float angle = Mathf.Atan2(cursor_position.y - transform.position.y, cursor_position.x - transform.position.x);
                float rotate = Mathf.Rad2Deg * angle;
                Vector3 look = new Vector3(0.0417f ,0.1277f, 0f);
                Vector3 look2 = new Vector3(-0.0417f, 0.1277f, 0f);                            
                // ROTATION                
                if (rotate < 90f && rotate > -90f)
                {
                    GetComponent<SpriteRenderer>().flipY = false;
                    transform.rotation = Quaternion.Euler(0f, 0f, rotate);
                    transform.localPosition = look;
                }
                else
                {
                    // Past 90 degrees the rotated sprite would be upside down. Flipping Y keeps it
                    // upright, and the mirrored offset moves it to the other side of the player.
                    GetComponent<SpriteRenderer>().flipY = true;
                    transform.localPosition = look2;                    
                    transform.rotation = Quaternion.Euler(0f, 0f, rotate);                   
                }

                //Spell
                fire_rate1 -= 0.1f;
                // Mana must be above 0.6 and each cast costs 0.6. This check runs before the
                // left-click one, so a cast resets the cooldown and blocks a projectile in the
                // same step.
                if (Input.GetMouseButton(1) && fire_rate1 <= 0f && player.fillmana >0.6f && view.isMine)
                {
                    player.fillmana -= 0.6f;
                    currentweapon = spell;
                    weapon_projectille_sound.clip = sound4;
                    fire_rate1 = fire_rate;
                    Vector3 pos = transform.position;
                    // Eight copies at 45-degree spacing cover the full circle, whatever way the
                    // weapon is aimed.
                    PhotonNetwork.Instantiate(currentweapon.name, pos, Quaternion.Euler(0f, 0f, 0f), 0);
                    PhotonNetwork.Instantiate(currentweapon.name, pos, Quaternion.Euler(0f, 0f, 90f), 0);
                    PhotonNetwork.Instantiate(currentweapon.name, pos, Quaternion.Euler(0f, 0f, 45f), 0);
                    PhotonNetwork.Instantiate(currentweapon.name, pos, Quaternion.Euler(0f, 0f, 135f), 0);
                    PhotonNetwork.Instantiate(currentweapon.name, pos, Quaternion.Euler(0f, 0f, 180f), 0);
                    PhotonNetwork.Instantiate(currentweapon.name, pos, Quaternion.Euler(0f, 0f, -90f), 0);
                    PhotonNetwork.Instantiate(currentweapon.name, pos, Quaternion.Euler(0f, 0f, -45f), 0);
                    PhotonNetwork.Instantiate(currentweapon.name, pos, Quaternion.Euler(0f, 0f, -135f), 0);
                    weapon_projectille_sound.Play();
                }
                //Projectile
                if (Input.GetMouseButton(0))
                {

                    currentweapon = projectile_sprite;
                    if (fire_rate1 <= 0f && view.isMine)
                    {
                        // The integer Range excludes its upper bound, so this yields 0, 1 or 2,
                        // one for each clip.
                        int random_sound = Random.Range(0, 3);
                        if (random_sound == 0) { weapon_projectille_sound.clip = sound1; }
                        if (random_sound == 1) { weapon_projectille_sound.clip = sound2; }
                        if (random_sound == 2) { weapon_projectille_sound.clip = sound3; }
                        weapon_projectille_sound.Play();
                        fire_rate1 = fire_rate;
                        Vector3 pos = transform.position;
                        Quaternion rot = transform.rotation;
                        // The projectile takes the weapon's rotation and copies its flipY, so its
                        // sprite faces the same way.
                        PhotonNetwork.Instantiate(currentweapon.name, pos, rot, 0).GetComponent<SpriteRenderer>().flipY = GetComponent<SpriteRenderer>().flipY;
                    }
                }

                
            }

        }


        public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
        {
            if (stream.isWriting)
            {
               

                // The owner writes and other clients read. Only flipY is streamed, so SendNext and
                // ReceiveNext must stay in the same order.
                stream.SendNext(GetComponent<SpriteRenderer>().flipY);
            }
            else
            {
                GetComponent<SpriteRenderer>().flipY = (bool)stream.ReceiveNext();

            }
        }
    }
