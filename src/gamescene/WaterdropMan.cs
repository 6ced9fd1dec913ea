/*
 * Drives the player's water-drop character through a state machine. Awake builds one state object
 * per STATE value, all sharing the Rigidbody2D and this component, whose public flags the states
 * can read. Each physics step refreshes IsOnGround, turns input into a state request unless
 * IsNotControll or IsDead is set, then runs the FSM. Other code can force a state through PutState
 * or ChangeToDeadState, and a set IsDeadAnimFinised makes the next step end the game.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.selredor.salvation.fsm;

namespace com.selredor.salvation.scene.gamescene
{
    /// <summary>
    /// 水珠人：由状态机控制
    /// </summary>
    public class WaterdropMan : MonoBehaviour
    {
        public enum STATE
        {
            Idel,
            RunLeft,
            RunRight,
            Jump,
            Dead,
        }

        [Header("身体:")]
        public Transform Body;

        [Header("泡泡部件:")]
        public Transform PaoPaoPart;

        [Header("死亡部件:")]
        public Transform DeathPart;

        [Header("地面检测点:")]
        public Transform GroundCheck;

        [Header("地面层:")]
        public LayerMask WhatIsGround;

        [Header("地面检测半径:")]
        public float k_GroundedRadius = 0.1f;

        [Header("奔跑速度:")]
        public float RunSpeed;

        [Header("跳跃速度:")]
        public float JumpVelocity;

        [Header("失重时间:")]
        public float LostGravityTime;

        [Header("失重时间上限:")]
        public float LostGravityTimeLimit;

        [NonSerialized]
        public bool IsDead;

        [NonSerialized]
        public bool IsDeadAnimFinised;

        [NonSerialized]
        public bool IsOnGround;

        [NonSerialized]
        public bool CanSecondJump;

        /// <summary>
        /// 是否不可控制
        /// </summary>
        [NonSerialized]
        public bool IsNotControll;

        /// <summary>
        /// 状态机
        /// </summary>
        public FSM fsm;

        /// <summary>
        /// States are built once and reused; PutState looks them up here, so a STATE value missing
        /// from this map would throw KeyNotFoundException.
        /// </summary>
        private Dictionary<STATE, IState> _States;

        void Awake()
        {
            var body = GetComponent<Rigidbody2D>();
            fsm = new FSM();
            _States = new Dictionary<STATE, IState>
            {
                { STATE.Idel, new IdelState(body, this) },
                { STATE.RunLeft, new RunLeftState(body, this) },
                { STATE.RunRight, new RunRightState(body, this) },
                { STATE.Jump, new JumpState(body, this) },
                { STATE.Dead, new DeadState(body, this) },
            };
        }

        void FixedUpdate()
        {
            // True when any collider on the WhatIsGround layers lies within k_GroundedRadius of
            // GroundCheck; refreshed even while input is ignored.
            IsOnGround = Physics2D.OverlapCircleAll(GroundCheck.position, k_GroundedRadius, WhatIsGround).Length > 0;
            //玩家输入决定状态
            if (!IsNotControll && !IsDead)
            {
                var horizontal = Input.GetAxisRaw("Horizontal");
                // Jump is checked first, so pressing jump while holding a direction requests Jump
                // for that step.
                if (Input.GetButtonDown("Jump"))
                {
                    PutState(STATE.Jump);
                }
                else if (horizontal < 0)
                {
                    PutState(STATE.RunLeft);
                }
                else if (horizontal > 0)
                {
                    PutState(STATE.RunRight);
                }
                else
                {
                    PutState(STATE.Idel);
                }
            }
            // Runs even when input is ignored, so a forced or Dead state still executes every
            // step.
            fsm.Excute();
            //死亡动画结束后游戏结束
            if (IsDeadAnimFinised)
            {
                // Cleared first so GameOver is called once per finished death animation.
                IsDeadAnimFinised = false;
                Manager.Instance().GameOver();
            }
        }

        public void PutState(STATE state)
        {
            fsm.PutState(_States[state]);
        }

        public void ChangeToDeadState()
        {
            PutState(STATE.Dead);
        }
    }
}
