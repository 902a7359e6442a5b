// Stand-in for the AWS SDK for Unity (Amazon, Amazon.Runtime, Amazon.S3, Amazon.S3.Model): S3 uploads are stored
// at Application.persistentDataPath/s3/<bucket>/<key>; the callback arrives on a later frame.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Amazon.Runtime;
using Amazon.S3.Model;
using UnityEngine;

namespace Amazon
{
    public class UnityInitializer : MonoBehaviour
    {
        public static void AttachToGameObject(GameObject gameObject) { gameObject.AddComponent(typeof(UnityInitializer)); }
    }

    public static class AWSConfigs
    {
        public enum HttpClientOption { UnityWebRequest }
        public static HttpClientOption HttpClient { get; set; }
    }

    public class RegionEndpoint
    {
        public static readonly RegionEndpoint EUCentral1 = new RegionEndpoint();
    }
}

namespace Amazon.Runtime
{
    public class AmazonWebServiceRequest { }
    public class AsyncOptions { }

    public class AmazonServiceResult<TRequest, TResponse>
    {
        public TRequest Request { get; internal set; }
        public TResponse Response { get; internal set; }
        public Exception Exception { get; internal set; }
    }

    public delegate void AmazonServiceCallback<TRequest, TResponse>(AmazonServiceResult<TRequest, TResponse> responseObject);
}

namespace Amazon.S3
{
    public class S3CannedACL
    {
        public static readonly S3CannedACL PublicRead = new S3CannedACL();
    }

    public class AmazonS3Client
    {
        /// <summary>
        /// Credentials and region are ignored here, unlike the SDK client, which signs its requests
        /// with them for the region's endpoint.
        /// </summary>
        public AmazonS3Client(string awsAccessKeyId, string awsSecretAccessKey, RegionEndpoint region) { }

        public void PostObjectAsync(PostObjectRequest request, AmazonServiceCallback<PostObjectRequest, PostObjectResponse> callback,
            AsyncOptions options = null)
        {
            Task.Factory.StartNew(() =>
            {
                var path = Path.Combine(Application.persistentDataPath, "s3", request.Bucket, request.Key);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                // CannedACL and Region go unused, and a failed write never calls back, unlike the
                // SDK, which reports failures in the result's Exception.
                using (var file = File.Create(path)) request.InputStream.CopyTo(file);
                if (callback != null)
                    callback(new AmazonServiceResult<PostObjectRequest, PostObjectResponse> { Request = request, Response = new PostObjectResponse() });
            }, CancellationToken.None, TaskCreationOptions.None, EngineHost.Scheduler);
        }
    }
}

namespace Amazon.S3.Model
{
    public class PostObjectRequest : AmazonWebServiceRequest
    {
        public string Bucket { get; set; }
        public string Key { get; set; }
        public Stream InputStream { get; set; }
        public S3CannedACL CannedACL { get; set; }
        public RegionEndpoint Region { get; set; }
    }

    public class PostObjectResponse { }
}
