namespace EscapeSystem.ObjReferenceInterface
{
    /// <summary>
    /// A furniture handler on the stage manager's ObjReferenceGroup object.
    /// </summary>
    public interface IReference
    {
        //初期化
        void Init(BaseGameManager manager);

        //開閉フラグのリセット
        void InitFlag();
    }
}
