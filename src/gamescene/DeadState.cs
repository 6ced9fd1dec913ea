/*
 * Runs the character's death: entering hides the body and bubble parts, shows the death part,
 * marks the character dead and stops its motion. Each frame, Excute then watches the death part's
 * animator and sets a finished flag once its first cycle ends.
 */
using UnityEngine;

using com.selredor.salvation.fsm;

namespace com.selredor.salvation.scene.gamescene
{
    /// <summary>
    ///死亡状态节点
    /// </summary>
    public class DeadState : IState
    {
        //Mono类对象，目的是调用动画相关代码
        private WaterdropMan _WaterMan;
        
        private Animator _Animator;

        /// <summary>
        /// Makes sure the finished flag is set only once per entry. Enter resets it to false.
        /// </summary>
        private bool _AnimIsFinished;

        private Rigidbody2D _RigidBody;

        //构造函数
        public DeadState(Rigidbody2D body, WaterdropMan waterMan) 
        {
			_RigidBody = body;
            _WaterMan = waterMan;
            // Taken from the death part rather than the body, so Excute tracks the death
            // animation.
            _Animator = _WaterMan.DeathPart.GetComponent<Animator>();
        }

        //进入状态的“钩子”函数
        public void Enter() 
        {
            _AnimIsFinished = false;
            //隐藏身体与泡泡，显示死亡部件
            _WaterMan.Body.gameObject.SetActive(false);
            _WaterMan.PaoPaoPart.gameObject.SetActive(false);
            _WaterMan.DeathPart.gameObject.SetActive(true);
            Manager.Instance().WaterMan.GetComponent<WaterdropMan>().IsDead = true;
            
			// Zeroing both axes keeps the death animation from drifting with leftover motion.
			_RigidBody.velocity = new Vector2 (0, 0);
        }

        //每帧执行的函数，易写错
        public void Excute() 
        {
            //在转换状态前检测动画是否执行完毕
            if(_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime>= 1.0f&&!_AnimIsFinished)
            {
                Debug.Log("切换到死亡状态");
                // A normalizedTime of at least 1 means the first pass of the clip is complete.
                Manager.Instance().WaterMan.GetComponent<WaterdropMan>().IsDeadAnimFinised = true;
                _AnimIsFinished = true;
            }
        }
        //离开状态的“钩子”函数
        public void Exit() 
        {
        }
    }
}
