/*
 * JsonUtility target whose formats field receives the array cut from the response.
 */
using System;
using System.Collections.Generic;

namespace PrinoNo.YoutubeLib.Data
{
    [Serializable]
    public class FormatsData
    {
        public List<FormatInfo> formats = new List<FormatInfo>();
    }
}
