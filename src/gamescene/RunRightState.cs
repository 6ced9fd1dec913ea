/*
 * Runs the character right. Entering sets the body animator to state 1. Each frame, Excute
 * replaces the horizontal velocity with RunSpeed and leaves the vertical velocity alone.
 */
using UnityEngine;

using com.selredor.salvation.fsm;

namespace com.selredor.salvation.scene.gamescene
{
    /// <summary>
    /// 向右奔跑状态节点
    /// </summary>
    public class RunRightState : IState
    {
        //刚体组建，目的是调用刚体相关的代码
        private Rigidbody2D _RigidBody;

        private WaterdropMan _WaterMan;

        //Mono类对象，目的是调用动画相关代码
        private Animator _Animator;

        //构造函数
        public RunRightState(Rigidbody2D body, WaterdropMan waterMan)
        {
            _RigidBody = body;
            _WaterMan = waterMan;
            _Animator = waterMan.Body.GetComponent<Animator>();
        }

        //进入状态的“钩子”函数
        public void Enter() 
        {
            _Animator.SetInteger("state", 1);
        }

        //每帧执行的函数
        public void Excute() 
        {
            // Keeping the y velocity lets falls and jumps carry on while running.
            _RigidBody.velocity = new Vector2(_WaterMan.RunSpeed, _RigidBody.velocity.y);
        }

        //离开状态的“钩子”函数
        public void Exit() { }
    }
}
