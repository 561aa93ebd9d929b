/*
 * Captures screenshots into UI textures and shares or saves them as PNG files. TakeScreenshot
 * fills the game-over texture once, until DestroyScreenshotTexture empties it.
 * TakeScreenshotPreview starts a coroutine that fills the preview texture and keeps a readable
 * Texture2D copy in screenshot. ShareScreenshot reads that copy, so a preview capture must finish
 * first; it then writes numbered files under the persistent data path for the native share sheet
 * or the device gallery. The count field tracks how many names were handed out, so
 * DeleteScreenshotFiles can remove them all.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;
using EndlessRace.Common;

public class ScreenshotModel : MonoBehaviour
{
    public enum ShareStates{
        Facebook,
        Twitter,
        Gallery,
        Native
    }

	#region Public		
	public ScreenshotSizeFactor TwitterScreenshotFactor= new ScreenshotSizeFactor(0.5f, 0.5f);
	public ScreenshotSizeFactor FBScreenshotFactor= new ScreenshotSizeFactor(0.7f, 0.7f);

    public float ScreenshotAlpha = 1f;

    public ViewModelCommon ViewModel;

	// Screenshot texture for gameover scene
	private Texture2D screenshot;
				
	// Screenshot texture for preview scene
	public UITexture ScreenshotPreviewTexture;

    private string imagePath;
    private int count = 0;

    public ScreenshotMaster ScreenshotMasterShare;

    public ScreenshotMaster ScreenshotMaster;

	// Screenshot panel for gameover scene
    public UIPanel ScreenshotPanel;

	// Screenshot texture for gameover scene with message
    public UITexture ScreenshotTexture;

    // Indicates that screenshot can be viewed
    public bool IsScreenshotTaked = false;

    public delegate void OnScreenshotTakedDelegate();

    public event OnScreenshotTakedDelegate OnScreenshotTaked;

    public delegate void OnScreenshotDestroyedDelegate();

    public event OnScreenshotDestroyedDelegate OnScreenshotDestroyed;

	#endregion
	#region Private	        
	#endregion
	#region Static Private	

    /// <summary>
    /// Set while a preview capture coroutine is pending, so a second TakeScreenshotPreview call
    /// returns false instead of starting another.
    /// </summary>
    private bool screenshotCriticalSection = false;

	private static ScreenshotModel _instance; 
	#endregion
	#region Unity
	
	private void Start()
	{
        if (ViewModel == null)
        {
            ViewModel = FindObjectOfType(typeof(ViewModelCommon)) as ViewModelCommon;
        }
    }
	#endregion
	
	#region Local
	public void TakeScreenshot()
	{
        // Capture happens only when all three references are set and the texture is empty, so
        // repeated calls do nothing until DestroyScreenshotTexture clears it.
        if (ScreenshotTexture != null && ScreenshotPanel != null && ScreenshotMaster != null && ScreenshotTexture.mainTexture == null)
		{	
			ScreenshotTexture.enabled = true;
            ScreenshotTexture.mainTexture = ScreenshotMaster.Take();

            ScreenshotPanel.alpha = ScreenshotAlpha;
            IsScreenshotTaked = true;

			if (OnScreenshotTaked != null)
			{
				OnScreenshotTaked();
			}
		}
		else
		{
            Debug.Log("Set texture, containing texture panel and Screensh UIScreenshootController!");
		}
	}

	public void DestroyScreenshotTexture()
	{				
        if (ScreenshotTexture != null)
        {
            Destroy(ScreenshotTexture.mainTexture);
            ScreenshotTexture.mainTexture = null;
            ScreenshotTexture.enabled = false;
        }
        
        if (OnScreenshotDestroyed != null)
		{
			OnScreenshotDestroyed();
		}
	}

    public bool TakeScreenshotPreview(bool paranoic = false)
    {
        if (screenshotCriticalSection) return false;
        screenshotCriticalSection = true;
        float timeout;
        // Paranoic mode freezes game time and waits one maximumDeltaTime of real time before
        // capturing; realtimeSinceStartup keeps advancing while timeScale is 0, so the wait still
        // ends.
        if (paranoic)
        {
            Time.timeScale = 0; // do not update window, for example, progress
            timeout = Time.maximumDeltaTime;
        }
        else timeout = 0f;

        StartCoroutine(TakeScreenshotPreviewHelper(timeout));
        return true;
    }

    IEnumerator TakeScreenshotPreviewHelper(float timeout)
    {
        float t0 = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - t0 < timeout) yield return null;

        if (ScreenshotPreviewTexture != null && ScreenshotMasterShare != null && ScreenshotPreviewTexture)
        {
                    	ScreenshotPreviewTexture.enabled = true;
                        RenderTexture rt = ScreenshotMasterShare.Take();
                        ScreenshotPreviewTexture.mainTexture = rt;
                        // The previous copy is destroyed first, so each capture leaves one
                        // Texture2D alive rather than one per call.
                        if (screenshot)
                        {
                            DestroyImmediate(screenshot);
                        }
        		        screenshot = ConvertRenderedTextureToTexture2d(rt);
        }
        // Raised even when the preview references were missing and nothing was captured; the guard
        // flag is cleared only after it.
        if (OnScreenshotTaked != null)
        {
            OnScreenshotTaked();
        }
        screenshotCriticalSection = false;

    }

    public Texture2D ConvertRenderedTextureToTexture2d (RenderTexture rt) {
        // Pixels are copied into a 24-bit RGB texture without mipmaps, so any alpha in the render
        // texture is dropped.
        Texture2D tex  = new Texture2D (rt.width, rt.height, TextureFormat.RGB24,false );
             
        RenderTexture backupActive = RenderTexture.active;
        // ReadPixels reads from whichever render texture is active, so rt is made active for the
        // copy and the previous target is restored afterward.
        RenderTexture.active = rt;
        
        tex.ReadPixels (new Rect (0, 0, rt.width, rt.height), 0,0);
        tex.Apply ();
        
        RenderTexture.active = backupActive;
        
        return tex;
    }

    public void DestroyPreviewScreenshotTexture()
    {
        if (ScreenshotPreviewTexture != null && ScreenshotPreviewTexture.mainTexture != null)
        {
            Destroy(ScreenshotPreviewTexture.mainTexture);
            if (ScreenshotPreviewTexture != null)
            {
                ScreenshotPreviewTexture.mainTexture = null;
                ScreenshotPreviewTexture.enabled = false;
            }
            // Files from earlier shares are deleted along with the preview texture, but only when
            // a preview texture existed.
            DeleteScreenshotFiles();
        }
    }
	#endregion
	
	#region Static
	public static ScreenshotModel Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(ScreenshotModel)) as ScreenshotModel;
				
				if (_instance == null)
				{
					GameObject go = new GameObject("_ScreenshotModel");
					_instance = go.AddComponent<ScreenshotModel>();	
				}
			}
			return _instance; 
		}
	}
	#endregion

    void OnEnable()
    {
    }
    
    void OnDisable()
    {
    }

    public void PostToFB()
    {
        ShareScreenshot(ShareStates.Native);
    }

    public void PostToTwitter()
    {
        ShareScreenshot(ShareStates.Native);
    }

    public void PostToNative()
    {
        ShareScreenshot(ShareStates.Native);
    }

    public void PostToGallery()
    {
        ShareScreenshot(ShareStates.Gallery);
    }

    public void ShareScreenshot(ShareStates shareState = ShareStates.Gallery)
    {
        // Each call takes a fresh file name and advances count, e.g. the first call after a
        // cleanup uses index 0 and leaves count at 1.
        imagePath = ScreenshotPath(count++);

        if (shareState == ShareStates.Native)
        {
            // Requires screenshot from a finished preview capture; the copy is scaled by
            // FBScreenshotFactor, written as PNG, handed to the social model's native share, and
            // the scaled copy is then freed.
            Texture2D scaledScreenshot = Texture2DResizer.ScaleTexture(screenshot, FBScreenshotFactor.MulToWidthFactor(screenshot.width), FBScreenshotFactor.MulToHeightFactor(screenshot.height));
            System.IO.File.WriteAllBytes(imagePath, scaledScreenshot.EncodeToPNG());
            ViewModel.RootCommon.ModelSocial.PostImageNative(imagePath, "http://game-page.example");
            Destroy(scaledScreenshot);
        }

        if (shareState == ShareStates.Facebook)
        {
            Texture2D scaledScreenshot = Texture2DResizer.ScaleTexture(screenshot, FBScreenshotFactor.MulToWidthFactor(screenshot.width), FBScreenshotFactor.MulToHeightFactor(screenshot.height));
            Destroy(scaledScreenshot);
        }

        if (shareState == ShareStates.Twitter)
        {   
            
            // This branch only writes the file, with each side halved by the default 0.5 factors,
            // e.g. 1280x720 becomes 640x360.
            Texture2D scaledScreenshot = Texture2DResizer.ScaleTexture(screenshot, TwitterScreenshotFactor.MulToWidthFactor(screenshot.width), TwitterScreenshotFactor.MulToHeightFactor(screenshot.height));
            byte[] bytes = scaledScreenshot.EncodeToPNG();
            System.IO.File.WriteAllBytes(imagePath, scaledScreenshot.EncodeToPNG());
            
            Destroy(scaledScreenshot);
        }

        if (shareState == ShareStates.Gallery)
        {
            // The shared screenshot texture is passed with destroyScreen left false, so it stays
            // usable for later shares.
            StartCoroutine(WriteScreenshot(shareState, screenshot));
        }
    }

    IEnumerator WriteScreenshot(ShareStates shareState, Texture2D screen, bool destroyScreen = false)
    {
        System.IO.File.WriteAllBytes(imagePath, screen.EncodeToPNG());
        long size = 0;
        // After the synchronous write the loop polls once per frame and ends when two checks see
        // the same length. The first pass records the length and saves to the gallery, and the
        // next frame finds it unchanged and stops, so the gallery save runs once. An empty file
        // ends the loop at once without saving.
        while (true)
        {
            FileInfo file = new FileInfo(imagePath);
            if (file.Exists)
            {
                if (size == file.Length)
                {
                    yield break;
                }
                size = file.Length;
            }

            if (shareState == ShareStates.Gallery)
            {
                if(EtceteraAndroid.saveImageToGallery(imagePath, "Muscle Run screenshot"))
                {
                    saveImageToPhotoAlbumSucceededEvent();
                }
                else
                {
                    saveImageToPhotoAlbumFailedEvent(String.Empty);
                }
            }

            if (destroyScreen)
                Destroy(screen);
            yield return null;
        }
    }

    #region File manipulation
    public string ScreenshotPath(int count)
    {
        // Names differ only by the count suffix, so reusing an index overwrites the earlier file.
        return String.Format("{0}/MuscleRun_{1}.png", Application.persistentDataPath, count);
    }
    #endregion

    #region Callback handlers
    void saveImageToPhotoAlbumSucceededEvent()
    {
        ViewModel.RootCommon.InfoDialogUI.Show(Localization.Localize("Info dialog"), Localization.Localize("Screenshot successfully saved to image gallery"), "OK");
    }

    void saveImageToPhotoAlbumFailedEvent(string error)
    {
        ViewModel.RootCommon.InfoDialogUI.Show(Localization.Localize("Info dialog"), Localization.Localize("Screenshot save faild") + "  " + error, "OK");
    }
    #endregion
    public void CleanUp()
    {
        // Files are removed first, then the game-over texture is destroyed and
        // OnScreenshotDestroyed is raised.
        DeleteScreenshotFiles();
        DestroyScreenshotTexture();
    }

    void DeleteScreenshotFiles()
    {
        // Walks from count down to 0. Since count is one past the last index used, after three
        // shares it tries index 3, which is absent and skipped, then 2, 1 and 0, and finally
        // restarts numbering at 0.
        while (count >= 0)
        {
            String fileName = ScreenshotPath(count);
            if (!String.IsNullOrEmpty(fileName) && System.IO.File.Exists(fileName))
            {
                System.IO.File.Delete(fileName);
            }
            --count;
        }
        count = 0;
    }
	
}
