using UnityEngine;

/// <summary>
/// The hidden object that CoroutineCommon runs its coroutines on; it has no behaviour of its own.
/// </summary>
public class CoroutineCommonRunner : MonoBehaviour
{
}
