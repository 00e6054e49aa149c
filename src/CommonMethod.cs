using EscapeSystem;

/// <summary>
/// The stage-wide tag table: BaseGameManager and the stages register the furniture handlers here
/// (SetEvent), and scene objects with no Bg01..06Method handler run ExecutionEvent on it.
/// </summary>
public class CommonMethod : BaseBgMethod
{
}
