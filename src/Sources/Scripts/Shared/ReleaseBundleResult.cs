/// <summary>
/// Outcome of releasing a bundle, which is either success or failure.
/// </summary>
public enum ReleaseBundleResult
{
  Succeeded,
  Failed
}
