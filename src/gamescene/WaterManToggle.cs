/*
 * Detects the character being crushed. Each frame it checks a small circle at this object's
 * position against the constrict layers. If anything overlaps while the parent character is on the
 * ground, it switches the parent to its dead state.
 */
using UnityEngine;

namespace com.selredor.salvation.scene.gamescene
{
    public class WaterManToggle : MonoBehaviour
    {	
        [Header ("压迫层:")]
        public LayerMask WhatIsConstrict;

        private Transform _Parent;

        [Header ("头部死亡触发点检测半径:")]
        public float k_ConstrictRadius = 0.01f;
        // Use this for initialization
        void Start ()
        {
            _Parent = transform.parent;
        }
	
        // Update is called once per frame
        void Update ()
        {
            //检测头部中心点与碰撞体的碰撞
            Collider2D[] colliders = Physics2D.OverlapCircleAll (transform.position, k_ConstrictRadius, WhatIsConstrict);
            if (colliders.Length > 0)
            {
                // The IsDead check stops the switch from repeating every frame while the overlap
                // lasts.
                if (_Parent.GetComponent<WaterdropMan> ().IsOnGround && (!_Parent.GetComponent<WaterdropMan> ().IsDead))
                {
                    _Parent.GetComponent<WaterdropMan> ().ChangeToDeadState ();
                }
            }

        }
    }
}
