/*
 * Runs form checks on input fields and toggles. Each check returns false and shows a message popup
 * with its localization id when it fails.
 */
using TMPro;
using UnityEngine.UI;
using CyveVik.App.Screens.Common.Popups;

namespace CyveVik.App.Screens.Common.Utils
{
	public static class ScreensUtil
	{
		private const int MinPassLength = 6;

		public static bool ValidateEmail(TMP_InputField inputField)
		{
			return Validate(inputField, "EmptyEmail");
		}

		public static bool ValidatePass(TMP_InputField inputField)
		{
			// Passwords need at least six characters after trimming, while the other fields need
			// one.
			return Validate(inputField, "EmptyPass", MinPassLength);
		}

		public static bool ValidateName(TMP_InputField inputField)
		{
			return Validate(inputField, "EmptyName");
		}

		public static bool ValidatePrivacyPolicy(Toggle toggle)
		{
			return Validate(toggle, "EmptyPrivacyPolicy");
		}

		public static bool ValidateChatName(TMP_InputField inputField)
		{
			return Validate(inputField, "EmptyChatName");
		}

		private static bool Validate(TMP_InputField inputField, string messageId, int minLength = 1)
		{
			// Trimming makes whitespace-only input count as empty. For example, "  ab " has length
			// 2, so it fails the password check.
			if (inputField.text.Trim().Length < minLength)
			{
				BasicPopups.Message.Show(messageId, "Ok");
				return false;
			}

			return true;
		}

		private static bool Validate(Toggle toggle, string messageId)
		{
			if (!toggle.isOn)
			{
				BasicPopups.Message.Show(messageId, "Ok");
				return false;
			}

			return true;
		}
	}
}
