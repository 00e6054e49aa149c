namespace UI
{
	/// <summary>
	/// UIManager.Init が初期化するUI.
	/// </summary>
	public interface IUIObject
	{
		void Init(BaseGameManager manager);
	}
}
