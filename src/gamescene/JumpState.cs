/*
 * Starts a jump. Entering sets the body animator to state 2. When the character is on the ground
 * or still has its second jump, it sets an upward velocity and keeps the horizontal speed.
 */
using UnityEngine;

using com.selredor.salvation.fsm;

namespace com.selredor.salvation.scene.gamescene
{
    /// <summary>
    /// 跳跃状态节点
    /// </summary>
    public class JumpState : IState
    {
        //刚体组建，目的是调用刚体相关的代码
        private Rigidbody2D _RigidBody;

        private WaterdropMan _WaterMan;

        //Mono类对象，目的是调用动画相关代码
        private Animator _Animator;

        //构造函数
        public JumpState(Rigidbody2D body, WaterdropMan waterMan)
        {
            _RigidBody = body;
            _WaterMan = waterMan;
            _Animator = waterMan.Body.GetComponent<Animator>();
        }

        //进入状态的“钩子”函数
        public void Enter()
        {
            _Animator.SetInteger("state", 2);
            //在地面或可二段跳时才起跳
            if (_WaterMan.IsOnGround || _WaterMan.CanSecondJump)
            {
                // This is cleared even when jumping from the ground, so a ground jump also uses up
                // the second jump.
                _WaterMan.CanSecondJump = false;
				_RigidBody.velocity = new Vector2(_RigidBody.velocity.x, _WaterMan.JumpVelocity); 
            }
        }
        //每帧执行的函数
        public void Excute() { }
        //离开状态的“钩子”函数
        public void Exit() { }
    }
}
