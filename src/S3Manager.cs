using System;
using System.Collections;
using System.Threading.Tasks;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;
using UnityEngine;

/// <summary>
/// Uploads files from persistentDataPath to the S3 bucket at the configured service address.
/// </summary>
public class S3Manager : Singleton<S3Manager>
{
	private const string BUCKET_NAME = "hsg-screenshots";

	/// <summary>
	/// The S3 service address, e.g. "http://127.0.0.1:9000/"; every request goes there.
	/// </summary>
	[SerializeField]
	private string m_ServiceUrl;

	/// <summary>
	/// The callback gets true once the object is stored, false on any failure (a missing file, an
	/// unreachable server or an error answer).
	/// </summary>
	public void PostObject(string key, string fileName, Action<bool> callback)
	{
		StartCoroutine(PostObjectCoroutine(key, Application.persistentDataPath + "/" + fileName, callback));
	}

	private IEnumerator PostObjectCoroutine(string key, string filePath, Action<bool> callback)
	{
		Task task = Upload(key, filePath);
		while (task.IsCompleted == false)
		{
			yield return null;
		}

		if (task.Status == TaskStatus.RanToCompletion)
		{
			Debug.Log("S3Manager: uploaded " + key);
		}
		else
		{
			Debug.Log("S3Manager: upload of " + key + " failed: " + task.Exception.GetBaseException().Message);
		}
		callback(task.Status == TaskStatus.RanToCompletion);
	}

	/// <summary>
	/// Any failure, also one in setting up the client or opening the file, ends in a faulted task.
	/// Requests go only to m_ServiceUrl; with no address set the client refuses to start.
	/// </summary>
	private async Task Upload(string key, string filePath)
	{
		AmazonS3Config config = new AmazonS3Config
		{
			ServiceURL = m_ServiceUrl,
			AuthenticationRegion = "us-east-1",
			ForcePathStyle = true,
			RequestChecksumCalculation = RequestChecksumCalculation.WHEN_REQUIRED,
			ResponseChecksumValidation = ResponseChecksumValidation.WHEN_REQUIRED
		};
		using (AmazonS3Client client = new AmazonS3Client(new AnonymousAWSCredentials(), config))
		{
			PutObjectRequest request = new PutObjectRequest
			{
				BucketName = BUCKET_NAME,
				Key = key,
				FilePath = filePath
			};
			await client.PutObjectAsync(request);
		}
	}
}
