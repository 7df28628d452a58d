/// <summary>
/// Outcome of requesting a bundle, where cancellation is distinct from failure.
/// </summary>
public enum RequestBundleResult
{
  Succeeded,
  Cancelled,
  Failed,
}
