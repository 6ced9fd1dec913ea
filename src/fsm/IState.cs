namespace com.selredor.salvation.fsm
{
    /// <summary>
    /// 状态节点接口
    /// </summary>
    public interface IState
    {
        //进入状态
        void Enter();

        //每帧执行
        void Excute();

        //离开状态
        void Exit();
    }
}
