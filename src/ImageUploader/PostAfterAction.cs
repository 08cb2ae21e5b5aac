/*
 * Choices for handling a file after it is posted, and the outcome of an upload.
 */
namespace ImageUploader
{
    enum PostAfterAction
    {
        None = 0,
        FileMomve = 1,
        FileDelete = 2,
    }

    public enum UploadResult
    {
        Uploaded = 0,
        Append = 1,
        Cancel = -1,
    }
}
