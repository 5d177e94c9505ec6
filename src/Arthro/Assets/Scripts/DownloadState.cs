/// <summary>
/// The three stages of a download: in progress, failed, or done.
/// </summary>
public enum DownloadState { downloading, error, complete }
