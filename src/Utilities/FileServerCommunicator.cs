using PrivoRo.Models.Media;
using System;

namespace PrivoRo.Utilities
{
    /// <summary>
    /// Uploads media files to the object store, under a new key in the folder of the module. The _S and _T versions
    /// are stored the same way under the key with "_S" and "_T" added. When the store fails, Result is false and no
    /// URL is given.
    /// </summary>
    public class FileServerCommunicator
    {
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        public UploadMediaResult UploadMediaContentOnS3(UploadMediaRequest _Request, long UserId)
        {
            string _Key = _Request.Module + "/" + _Request.ModuleId + "/" + UserId + "-" + Guid.NewGuid().ToString("N");
            try
            {
                return new UploadMediaResult()
                {
                    Result = true,
                    MediaURL = Stubs.ObjectStore.Put(_Key, _Request.FileContents),
                    MediaURL_S = Stubs.ObjectStore.Put(_Key + "_S", _Request.FileContents),
                    MediaURL_T = Stubs.ObjectStore.Put(_Key + "_T", _Request.FileContents)
                };
            }
            catch (Exception _Exe)
            {
                logger.Error(_Exe);
                return new UploadMediaResult() { Result = false };
            }
        }
    }
}
