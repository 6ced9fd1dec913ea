/*
 * Raises a sewage surface in steps on a timer, with timed pauses and a drop from outside that
 * plays a one-shot animation. Each physics step the object keeps a fixed sideways distance from
 * the camera and hides the drop animation after one play. It also swaps between the falling-water
 * and bubble visuals depending on whether the surface has reached the outlet top, and moves the
 * end object to keep its starting height above the surface. Manager resets the surface position
 * and sets the rise distance to 0 or 0.1 around deaths and revivals.
 */
using UnityEngine;
using com.selredor.salvation.scene.gamescene;

namespace com.selredor.salvation.scene.gamescene
{
    /// <summary>
    /// 污水管理
    /// </summary>
    public class SewageManager : MonoBehaviour
    {
        /// <summary>
        /// 污水（正常的）
        /// </summary>
        [Header("污水部分:")]
        public Transform SweagePart;
        /// <summary>
        /// 污水下降动画
        /// </summary>
        [Header("污水下降动画部分:")]
        public Transform SweageDropAni;
        /// <summary>
        /// 流水（正常的）
        /// </summary>
        [Header("流水部分:")]
        public Transform FallPart;
        /// <summary>
        /// 泡泡（正常的）
        /// </summary>
        [Header("泡泡部分:")]
        public Transform Bubbles;
        /// <summary>
        /// 排污管上沿
        /// </summary>
        [Header("排污管顶部位置:")]
        public Transform OutTop;
        /// <summary>
        /// 污水上沿
        /// </summary>
        [Header("污水顶部位置:")]
        public Transform SewageTop;
        /// <summary>
        /// 终点（正常的）
        /// </summary>
        [Header("终点对象:")]
        public Transform End;
        /// <summary>
        /// 摄像机对象
        /// </summary>
        [Header("摄像机对象:")]
        public Transform Cam;
        /// <summary>
        /// 每次上涨距离
        /// </summary>
        [Header("每次上涨距离:")]
        public float RaiseDistancePerTime = 0.1f;
        /// <summary>
        /// 摄像机偏移
        /// </summary>
        private float _CamOffset;
        /// <summary>
        /// 多长时间上涨一次
        /// </summary>
        [Header("上涨间隔时间:")]
        public float RaiseInterval = 2f;
        /// <summary>
        /// 延迟时间
        /// </summary>
        private float _DelayTime;
        /// <summary>
        /// 终点与污水偏移
        /// </summary>
        private float _Offset;

        /// <summary>
        /// 是否暂停
        /// </summary>
        private bool _IsPause;
        /// <summary>
        /// 暂停时间
        /// </summary>
        private float _PauseTime;

        void Awake()
        {
         
        }

        void Start()
        {
            // Both offsets are taken once at start: End's height above the surface and the
            // camera's x distance. Each is kept constant afterwards.
            _DelayTime = RaiseInterval;
            _Offset = End.position.y - SweagePart.position.y;
            _CamOffset = Cam.position.x - transform.position.x;
            _IsPause = false;
        }

        void FixedUpdate()
        {
            transform.position = new Vector3((Cam.position.x - _CamOffset), transform.position.y, transform.position.z);
            // Every RaiseInterval seconds the surface rises by RaiseDistancePerTime, e.g. 0.1
            // every 2 s is 0.05 per second. While paused the countdown stops and only the pause
            // time runs down.
            if (!_IsPause)
            {
                if (_DelayTime > 0)
                {
                    _DelayTime -= Time.deltaTime;
                }
                else
                {
                    Raise();
                    _DelayTime = RaiseInterval;
                }
            }
            else
            {
                _PauseTime -= Time.deltaTime;
                if (_PauseTime <= 0)
                {
                    _IsPause = false;
                }
            }
            if (SweageDropAni.gameObject.activeSelf)
            {
                Animator animator = SweageDropAni.GetComponent<Animator>();
                // A normalizedTime of 1 means the first loop of the current state has finished.
                if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f)
                {
                    SweageDropAni.gameObject.SetActive(false);
                }
            }

            // At or above the outlet top the outflow shows bubbles, and below it falling water;
            // both methods switch objects only when the state changes.
            if (SewageTop.position.y >= OutTop.position.y)
            {
                ChangeToBubbles();
            }
            else
            {
                ChangeToFall();
            }

            MoveEnd();
        }

        /// <summary>
        /// 上涨
        /// </summary>
        public void Raise()
        {
            // No rise after the level is passed. Assigning a Vector2 sets z to 0.
            if (!Manager.Instance().IsPass)
            {
                SweagePart.position = new Vector2(SweagePart.position.x, SweagePart.position.y + RaiseDistancePerTime);
            }
        }

        /// <summary>
        /// 下降
        /// </summary>
        /// <param name="dropDistance">下降距离</param>
        public void Drop(float dropDistance)
        {
            SweageDropAni.gameObject.SetActive(true);
            // Lowers the surface by dropDistance at once and restarts the drop animation; the rise
            // timer is not reset.
            SweagePart.position = new Vector2(SweagePart.position.x, SweagePart.position.y - dropDistance);
        }
        /// <summary>
        /// 切换成泡泡
        /// </summary>
        public void ChangeToBubbles()
        {
            if (!Bubbles.gameObject.activeSelf)
            {
                FallPart.gameObject.SetActive(false);
                Bubbles.gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// 切换成流水
        /// </summary>
        public void ChangeToFall()
        {
            if (Bubbles.gameObject.activeSelf)
            {
                FallPart.gameObject.SetActive(true);
                Bubbles.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// 终点跟随污水移动
        /// </summary>
        void MoveEnd()
        {
            End.position = new Vector3(End.position.x, SweagePart.position.y + _Offset, End.position.z);
        }
        /// <summary>
        /// 暂停上涨
        /// </summary>
        /// <param name="pauseTime">暂停时间</param>
        public void Pause(float pauseTime)
        {
            _IsPause = true;
            // Adds to the remaining pause time, so calls made during a pause extend it.
            _PauseTime += pauseTime;
        }
    }
}
