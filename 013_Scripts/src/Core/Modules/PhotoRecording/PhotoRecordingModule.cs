/*
 * Captures what a camera renders into a static Texture2D and saves it as a PNG. Recording can
 * resize the camera's target texture, turn on a canvas and its camera, wait the delay plus one
 * frame, copy the target texture, turn the canvas and camera off again, and then call back.
 * RecordedPhoto is replaced on every capture. Saving encodes whatever was captured last, so a
 * photo must be recorded before any save.
 */
using System;
using System.IO;
using UnityEngine;
using CyveVik.Core.Constants;
using PrinoNo.AssFramework.Core.Modules;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;
using PrinoNo.CoreLib.Utils.UnityBased;
using PrinoNo.TexturesLib.Utils;

namespace CyveVik.Core.Modules.PhotoRecording
{
    public class PhotoRecordingModule : BaseMonoModule<PhotoRecordingModule>
    {
        public static Texture2D RecordedPhoto { get; private set; }
        public static string LastSavedPath { get; private set; }

        public static void RecordPhoto(Camera cameraToRecord, Action onRecorded)
        {
            // No resizing, canvas or delay, so the camera must already render into a target
            // texture.
            RecordPhotoInternal(cameraToRecord, null, Vector2Int.zero, onRecorded, 0);
        }

        public static void RecordPhoto(Camera cameraToRecord, Canvas canvasToRecord, Vector2Int textureSize,
            Action onRecorded, float delay = 0)
        {
            RecordPhotoInternal(cameraToRecord, canvasToRecord, textureSize, onRecorded, delay);
        }

        public static void SaveRecordedPhoto()
        {
            SaveRecordedPhotoInternal(Paths.CyveVikPhotoPath);
        }

        public static void SaveRecordedPhoto(string path)
        {
            SaveRecordedPhotoInternal(path);
        }

        private static void RecordPhotoInternal(Camera cameraToRecord, Canvas canvas, Vector2Int textureSize,
            Action onRecorded, float delay)
        {
            PrepareTargetTexture(cameraToRecord, textureSize);
            PrepareCanvasAndCamera(canvas, cameraToRecord);
            RecordPhotoInternal(cameraToRecord, () =>
            {
                FinishCanvasAndCamera(canvas, cameraToRecord);
                onRecorded.Invoke();
            }, delay);
        }

        /// <summary>
        /// A non-positive size keeps the current texture. A texture of the wrong size is destroyed
        /// and replaced, for example 1920x1080 when 1080x1080 is asked for. The 32 is the depth
        /// buffer bit count.
        /// </summary>
        private static void PrepareTargetTexture(Camera camera, Vector2Int textureSize)
        {
            if ((textureSize.x <= 0) || (textureSize.y <= 0))
            {
                return;
            }
            
            if (camera.targetTexture != null)
            {
                if ((camera.targetTexture.width != textureSize.x) || (camera.targetTexture.height != textureSize.y))
                {
                    Destroy(camera.targetTexture);
                    camera.targetTexture = null;
                }
            }

            if (camera.targetTexture == null)
            {
                camera.targetTexture = new RenderTexture(textureSize.x, textureSize.y, 32);
            }
        }

        /// <summary>
        /// The camera is switched on only when a canvas is given; otherwise its state is left as it
        /// is.
        /// </summary>
        private static void PrepareCanvasAndCamera(Canvas canvas, Camera camera)
        {
            if (canvas != null)
            {
                canvas.worldCamera = camera;
                canvas.gameObject.SetActive(true);
                camera.enabled = true;
                camera.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// The copy runs one frame after the delay ends, which gives a camera that was just enabled
        /// a frame to render into its target.
        /// </summary>
        private static void RecordPhotoInternal(Camera cameraToRecord, Action onRecorded, float delay)
        {
            CoroutinesUtil.CallAfter(delay, Instance, () =>
            {
                CoroutinesUtil.CallNextFrame(Instance, () =>
                {
                    RecordedPhoto =
                        TexturesUtil.Copy(cameraToRecord.targetTexture, TextureFormat.RGBA32, false);
                    onRecorded.Invoke();
                });
            });
        }

        /// <summary>
        /// Undoes PrepareCanvasAndCamera. Without a canvas, nothing is changed.
        /// </summary>
        private static void FinishCanvasAndCamera(Canvas canvas, Camera camera)
        {
            if (canvas != null)
            {
                canvas.gameObject.SetActive(false);
                camera.enabled = false;
                camera.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The directory is created before writing. The file name is the current tick count, so two
        /// saves get different names unless they fall on the same tick.
        /// </summary>
        private static void SaveRecordedPhotoInternal(string basePath)
        {
            byte[] bytes = RecordedPhoto.EncodeToPNG();
            string fileName = DateTime.Now.Ticks + ".png";
            LastSavedPath = Path.Combine(basePath, fileName);
            PathsUtil.CreateDirectoryIfNotExist(basePath);
            File.WriteAllBytes(LastSavedPath, bytes);
        }
    }
}
