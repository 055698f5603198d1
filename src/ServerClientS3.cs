/*
 * Reads data from Amazon S3 using Cognito identity credentials in the EU West 1 region, and
 * downloads an image into a UI sprite through a coroutine. LoadJson is the main entry: it fetches
 * one object asynchronously and passes its text to a callback supplied by the caller. The listing
 * functions in the test region only log bucket or object names.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;

using Amazon.S3;
using Amazon.S3.Model;
using Amazon.S3.Util;
using Amazon.Runtime;

using Amazon;
using Amazon.CognitoIdentity;

using System;

using System.IO;

public class ServerClientS3 : MonoBehaviour 
{

    public Texture2D thumbnail;
    public Image image;    


    private string imageurl =   "storage.example/images/picturePublic.jpg";


    #region TEST FUNCTIONS
    public void button()
    {
        Debug.Log("pulsado");
    }


	void Start () 
	{

	}

    public void GetListBuckets()
    {
        //display information from the results of the call
        string resultText = null;

        string IdentityPoolId = "IDENTITY_POOL_ID_PLACEHOLDER";
        var region = RegionEndpoint.EUWest1;

        // Cognito supplies temporary credentials for the identity pool, so the S3 client is built
        // without a stored access key.
        CognitoAWSCredentials credentials = new CognitoAWSCredentials(IdentityPoolId, region);

        var s3 = new AmazonS3Client(credentials, region);

        resultText = "Fetching all the Buckets";
        s3.ListBucketsAsync(new ListBucketsRequest(),
        (responseObject) =>
        {
            resultText += "\n";

            if (responseObject.Exception == null)
            {
                resultText += "Got Response \nPrinting now \n";
                responseObject.Response.Buckets.ForEach((s3b) =>
                {
                    resultText += string.Format("bucket = {0}, created date = {1} \n", s3b.BucketName, s3b.CreationDate);
                });
            }
            else
            {
                resultText += "Got Exception \n";
            }
            Debug.Log("RESULTADO:\n" + resultText);
        }
        );
    }

    private void GetListObjects() 
    {
        //display information from the results of the call
        string resultText = null;

        string bucketName =      "sample-bucket";

        string IdentityPoolId = "IDENTITY_POOL_ID_PLACEHOLDER";
        var region = RegionEndpoint.EUWest1;

        CognitoAWSCredentials credentials = new CognitoAWSCredentials(IdentityPoolId, region);
        
        var s3 = new AmazonS3Client(credentials, region);


        resultText = "Fetching all the Objects from " + bucketName;

        
        ListObjectsRequest request = new ListObjectsRequest();
        request.BucketName = bucketName;

        s3.ListObjectsAsync(request,
        (responseObject) =>
        {
            // Hands the result to the overload that logs each object key as a warning.
            AsyncCallback(responseObject);

            resultText += "\n";

            if (responseObject.Exception == null)
            {
                resultText += "Got Response \nPrinting now \n";
                responseObject.Response.S3Objects.ForEach((o) =>
                {
                    resultText += string.Format("{0}\n", o.Key);
                });
            }
            else
            {
                resultText += "Got Exception \n";
            }
        }
        );
    }

    private void AsyncCallback (AmazonServiceResult<ListObjectsRequest, ListObjectsResponse> responseObject)
    {
	    string resultText = String.Empty;

	    if (responseObject.Exception == null)
	    {
		    resultText += "Got Response \nPrinting now \n";

            responseObject.Response.S3Objects.ForEach((o) =>
		    {
			    resultText += string.Format("{0}\n", o.Key);
		    });
	    }
	    else
	    {
		    resultText += "Got Exception \n";
	    }

        Debug.LogWarning("RESULTADO:\n" + resultText);
    }

    #endregion

    #region METHODS
    /// <summary>
    /// Builds fresh credentials and a new client on each call. The callback runs only when the
    /// response carries a stream; on an error nothing is called, so a caller waiting on it gets no
    /// signal, and the callback's return value is discarded.
    /// </summary>
    public void LoadJson(string ID, string bucket, string file, Func<string, string> Callback)
    {
        //display information from the results of the call
        string resultText = null;

        var region = RegionEndpoint.EUWest1;

        CognitoAWSCredentials credentials = new CognitoAWSCredentials(ID, region);

        var s3 = new AmazonS3Client(credentials, region);

        s3.GetObjectAsync(bucket, file, (responseObj) =>
        {
            var response = responseObj.Response;
            if (response != null && response.ResponseStream != null)
            {
                using (StreamReader reader = new StreamReader(response.ResponseStream))
                {
                    resultText = reader.ReadToEnd();
                    Callback.Invoke(resultText);
                }
            }
        });

    }

    /// <summary>
    /// Matches the Func&lt;string, string&gt; shape that LoadJson takes, so it can be passed in as
    /// a callback that just logs the text.
    /// </summary>
    string AsyncCallback(string s)
    {
        Debug.Log(s);
        return s;
    }

    public void DownloadImage()
    {
        StartCoroutine(coDownloadImage(imageurl));
    }


    IEnumerator coDownloadImage (string imageUrl) 
    {
        WWW www = new WWW(imageUrl);
        yield return www;

        // Sizes a new texture from the downloaded one before LoadImageIntoTexture fills it.
        thumbnail = new Texture2D(www.texture.width, www.texture.height, TextureFormat.DXT1, false);
        www.LoadImageIntoTexture(thumbnail);
        www.Dispose();
        www = null;
        // The pivot at (0.5, 0.5) centres the sprite, which covers the whole texture.
        Sprite thumbnailSprt = Sprite.Create(thumbnail, new Rect(0, 0, thumbnail.width, thumbnail.height), new Vector2(0.5f, 0.5f));
        image.sprite = thumbnailSprt; 
    }

    #endregion

}
