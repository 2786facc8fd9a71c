/*
 * Fills a name text, an info text and photo loaders from a user's or a channel's badge. The user
 * overload looks the badge up in UsersModel, can cut the name to initials, and reloads each photo
 * helper under a key built from the id. The channel overload shows a public channel directly. For
 * any other channel it parses the channel name as a user id and hands off to the user overload.
 * Reset blanks both texts and hides the photos, and any text field passed as null is skipped.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using CyveVik.Core.Modules.Loadings.Components;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Model.Users.Data;
using CyveVik.Core.Services.Chat.Model.Data;

namespace CyveVik.App.Screens.Common.Utils
{
    public static class BadgeUtil
    {
        private const int MaxShortChatName = 4;

        public static void Reset(TextMeshProUGUI textName, TextMeshProUGUI textInfo, params LoadingHelper[] helpers)
        {
            SetIfExist(textName, string.Empty);
            SetIfExist(textInfo, string.Empty);
            Array.ForEach(helpers, l => l.HidePhoto());
        }

        public static void Set(int userId, TextMeshProUGUI textName, TextMeshProUGUI textInfo, bool useInitials, params LoadingHelper[] helpers)
        {
            BadgeData badge = UsersModel.GetBadge(userId);
            string name = useInitials ? GetInitials(badge.Name) : badge.Name;
            SetIfExist(textName, name);
            SetIfExist(textInfo, badge.GetInfo());
            Array.ForEach(helpers, l =>
            {
                l.HidePhoto();
                // The "u" prefix here and the "c" prefix for channels keep a user id and a channel
                // name with the same text from producing the same photo key.
                l.Set("u" + userId, badge.PhotoUrl);
            });
        }

        public static void Set(VisibleChannelData channelData, TextMeshProUGUI textName, TextMeshProUGUI textInfo, bool useShort, LoadingHelper helper)
        {
            if (channelData.IsPublic)
            {
                helper.HidePhoto();
                helper.Set("c" + channelData.ChannelName, channelData.AvatarAddress);
                SetIfExist(textName, useShort ? GetShort(channelData.VisibleName) : channelData.VisibleName);
                SetIfExist(textInfo, string.Empty);
            }
            else
            {
                // The useShort flag becomes useInitials here, so a private channel's short form is
                // initials rather than a truncated name. A name that is not an integer makes
                // int.Parse throw.
                Set(int.Parse(channelData.ChannelName), textName, textInfo, useShort, helper);
            }
        }

        private static string GetInitials(string name)
        {
            // Each space-separated word gives its first letter, and an empty piece left by a
            // double space gives a space. For example, "Ann Lee" becomes "A.L." and "Ann  Lee"
            // becomes "A. .L.".
            var initials = name.Trim().Split(' ').Select(s => s.Length > 0 ? s[0] : ' ');
            return string.Join(".", initials) + '.';
        }

        private static string GetShort(string name)
        {
            name = name.Trim();
            if (name.Length > 0)
            {
                // The cut is at most MaxShortChatName characters. For example, "General" becomes
                // "Gene", while "Bo" stays "Bo".
                int maxLength = Mathf.Min(name.Length, MaxShortChatName);
                return name.Substring(0, maxLength);
            }

            return string.Empty;
        }

        private static void SetIfExist(TMP_Text text, string value)
        {
            if (text != null)
            {
                text.text = value;
            }
        }
    }
}
