/// <summary>
/// A loader that GameManager.WaitForAsyncLoadFinished polls: progress from 0 to 1, and done once IsLoaded.
/// </summary>
public interface IAsyncLoader
{
	float LoadProgress { get; }

	float PastProgress { get; set; }

	bool IsLoaded { get; set; }
}
