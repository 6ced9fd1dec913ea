/*
 * Holds one current state at a time and forwards the per-frame Excute call to it. Every state
 * change exits the old state before entering the new one.
 */
namespace com.selredor.salvation.fsm
{
    /// <summary>
    /// 有限状态机
    /// </summary>
    public class FSM
    {
        private IState _CurrentState;

        /// <summary>
        /// 切换状态：离开旧状态，进入新状态；已是当前状态时不变
        /// </summary>
        public void PutState(IState state)
        {
            // Putting the current state again neither exits nor re-enters it.
            if (state == _CurrentState)
            {
                return;
            }
            if (_CurrentState != null)
            {
                _CurrentState.Exit();
            }
            _CurrentState = state;
            _CurrentState.Enter();
        }

        /// <summary>
        /// 执行当前状态
        /// </summary>
        public void Excute()
        {
            if (_CurrentState != null)
            {
                _CurrentState.Excute();
            }
        }

        /// <summary>
        /// 离开并清除当前状态
        /// </summary>
        public void ClearCurrentStates()
        {
            if (_CurrentState != null)
            {
                _CurrentState.Exit();
            }
            // After clearing, Excute does nothing until a new state is put.
            _CurrentState = null;
        }
    }
}
