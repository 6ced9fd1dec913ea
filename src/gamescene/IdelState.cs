using UnityEngine;

using com.selredor.salvation.fsm;

namespace com.selredor.salvation.scene.gamescene
{
    /// <summary>
    ///闲置状态节点
    /// </summary>
    public class IdelState : IState
    {
        //刚体组建，目的是调用刚体相关的代码
        private Rigidbody2D _RigidBody;  

        //Mono类对象，目的是调用动画相关代码
        private Animator _Animator;

        private float currentX;

        //构造函数
        public IdelState(Rigidbody2D body, WaterdropMan waterMan)
        {
            _RigidBody = body;
            _Animator = waterMan.Body.GetComponent<Animator>();
        }

        //进入状态的“钩子”函数
        public void Enter() 
        {
            currentX = _RigidBody.velocity.x;
        }

        //每帧执行的函数
        public void Excute()
        {
            // Zero horizontal speed needs no slowing, and the animation is left as it was.
            if (currentX == 0)
            {
            }
            else if (currentX > 0)
            {
                // Each frame keeps nine tenths of the speed, e.g. 5 becomes 4.5, then 4.05. That
                // never reaches 0 by itself, so a speed under 0.01 is taken as 0, and the idle
                // animation (state 0) is set then.
                currentX = _RigidBody.velocity.x - (_RigidBody.velocity.x / 10f);
                currentX = currentX < 0.01f ? 0 : currentX;
                _RigidBody.velocity = new Vector2 (currentX, _RigidBody.velocity.y);
                if (currentX == 0)
                {
                    _Animator.SetInteger("state", 0);
                }
            }
            else
            {
                // Mirror of the rightward case. A negative speed shrinks toward zero and is
                // taken as 0 above -0.01.
                currentX = _RigidBody.velocity.x - (_RigidBody.velocity.x / 10f);
                currentX = currentX > -0.01f ? 0 : currentX;
                _RigidBody.velocity = new Vector2 (currentX, _RigidBody.velocity.y);
                if (currentX == 0)
                {
                    _Animator.SetInteger("state", 0);
                }
            }
        }

        //离开状态的“钩子”函数
        public void Exit() { }

    }
}
