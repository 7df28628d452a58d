/// <summary>
/// Internal, so only types in this assembly can implement it.
/// </summary>
internal interface ISingletonMonoBehaviour
{
    bool isSingletonObject { get; }
}
