/*
 * Runs a shell command in a given folder, then uploads the file that command is expected to
 * produce to an S3 bucket in 20 MB parts, and deletes the local copy. Bash drives these steps and
 * records progress in a Tuple of success flag, step number and message, returned as object.
 * UploadObjectAsync is waited on synchronously, only after the shell process has exited, so the
 * file must be complete by then.
 */
using System;
using System.IO;
using Amazon.S3;
using Amazon.S3.Model;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Collections.Generic;


namespace Dralaza.Pos.Web.Helpers
{
    public static class ShellHelper
    {
        /// <summary>
        /// Extension on the command string. Steps are numbered 1 to 4, and each completed step
        /// overwrites the result, so the returned step shows how far the run got. An upload failure
        /// comes out of Wait as an AggregateException instead of being returned.
        /// </summary>
        public static object Bash(this string cmd1, string path, string createdPath, string key, string sec, string bname, string fileName)
        {
            var result = new Tuple<bool, int, string>(false, 1, "Started");

            var process = new Process();
            // cmd.exe reads its commands from redirected standard input, so this runs only where
            // cmd.exe is available.
            process.StartInfo.FileName = "cmd.exe";
            process.StartInfo.RedirectStandardInput = true;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.UseShellExecute = false;
            process.Start();
            
            // /d lets cd change the drive as well as the folder.
            process.StandardInput.WriteLine("cd /d " + path);
            process.StandardInput.WriteLine(cmd1);
            
            process.StandardInput.Flush();
            // Closing standard input ends the cmd session after the two lines, which lets
            // WaitForExit return.
            process.StandardInput.Close();
            // The output is read to its end, so a command that writes more than the pipe holds
            // does not block.
            process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            process.Dispose();
            
            // Step 2 only records that the file exists; the upload runs either way.
            if(System.IO.File.Exists(createdPath))
            {
                result = new Tuple<bool, int, string>(false, 2, "Created Backup localy");
            }
            
            // A failed upload is aborted inside UploadObjectAsync and thrown again, so the local
            // file is not deleted.
            UploadObjectAsync(createdPath,bname,fileName,key,sec).Wait();
            
            // Step 3 checks the file again once the upload has returned without throwing.
            if(System.IO.File.Exists(createdPath))
            {
                result = new Tuple<bool, int, string>(true, 3, "Uploaded successfully");
            }
            
            // Delete failures are swallowed and leave the result at step 3 with success true.
            try {
                System.IO.File.Delete(createdPath);
                result = new Tuple<bool, int, string>(true, 4, "All steps finished successfully");
            } catch {}

            return result;
        }
        
        /// <summary>
        /// Multipart upload of filePath to bucketName under keyName with the given key pair. The
        /// upload is started, the parts are sent in order, and the upload is completed with the
        /// collected ETags.
        /// </summary>
        private static async Task UploadObjectAsync(string filePath, string bucketName, string keyName, string id, string sec)
        {          
            // The region is fixed at EU Central 1.
            IAmazonS3 s3Client = new AmazonS3Client(id,sec,Amazon.RegionEndpoint.EUCentral1);  
            
            List<UploadPartResponse> uploadResponses = new List<UploadPartResponse>();
       
            InitiateMultipartUploadRequest initiateRequest = new InitiateMultipartUploadRequest
            {
                BucketName = bucketName,
                Key = keyName
            };

            InitiateMultipartUploadResponse initResponse = await s3Client.InitiateMultipartUploadAsync(initiateRequest);
            // 20 × 2^20 = 20,971,520 bytes per part.
            long partSize = 20 * (long)Math.Pow(2, 20); // 20 MB
            try
            {
                // A missing file throws here, inside the try, so the started upload is aborted.
                long contentLength = new FileInfo(filePath).Length;
                System.Console.WriteLine("Uploading parts");
                long filePosition = 0;
                // Part numbers start at 1. Example: a 50 MB file sends parts 1, 2 and 3 from
                // positions 0, 20 MB and 40 MB, with the last part holding the remaining 10 MB. A
                // zero-length file sends no part.
                for (int i = 1; filePosition < contentLength; i++)
                {
                    UploadPartRequest uploadRequest = new UploadPartRequest
                    {
                        BucketName = bucketName,
                        Key = keyName,
                        UploadId = initResponse.UploadId,
                        PartNumber = i,
                        PartSize = partSize,
                        FilePosition = filePosition,
                        FilePath = filePath
                    };
                    uploadResponses.Add(await s3Client.UploadPartAsync(uploadRequest));
                    filePosition += partSize;
                }

                CompleteMultipartUploadRequest completeRequest = new CompleteMultipartUploadRequest
                {
                    BucketName = bucketName,
                    Key = keyName,
                    UploadId = initResponse.UploadId,

                };
                // Completing the upload needs each part's number and ETag, taken from the upload
                // responses.
                completeRequest.AddPartETags(uploadResponses);
                CompleteMultipartUploadResponse completeUploadResponse =
                    await s3Client.CompleteMultipartUploadAsync(completeRequest);
            }
            catch (Exception exception)
            {
                System.Console.WriteLine("An AmazonS3Exception was thrown: {0}", exception.Message);

                AbortMultipartUploadRequest abortMPURequest = new AbortMultipartUploadRequest
                {
                    BucketName = bucketName,
                    Key = keyName,
                    UploadId = initResponse.UploadId
                };
                // Aborting releases the parts already stored, and the exception is then rethrown.
                await s3Client.AbortMultipartUploadAsync(abortMPURequest);
                throw;
            }
        }
    }
}
