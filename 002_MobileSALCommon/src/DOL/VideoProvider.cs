namespace Mobile.DOL.Common
{
    public class VideoProvider
    {
    }
}
