/*
 * Holds a reference to a manager transform set in the inspector and has no behaviour of its own.
 */
using UnityEngine;
using com.selredor.salvation.scene.gamescene;

namespace com.selredor.salvation.scene.gamescene //命名空间 com.selredor.salvation.scene.gamescene
{
    public class Sweage : MonoBehaviour//污水类  
    {
        [Header("污水管理器:")]
        public Transform Manager;

        void Start()
        {

        }

        void Update()
        {
        }
    }
}
