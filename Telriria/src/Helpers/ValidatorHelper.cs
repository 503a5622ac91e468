/*
 * Validates e-mail addresses and phone numbers. The phone pattern comes from app configuration, is
 * read and checked once, and is then cached.
 */
using Telriria.Providers;
using System;
using System.Text.RegularExpressions;
namespace Telriria.Helpers
{
	public static class ValidatorHelper
	{
		private static string _ValidRegex;
		public static string ValidRegex
		{
			get
			{
				if (_ValidRegex == null)
				{
					_ValidRegex = AppConfigurationProvider.Instance.Get(AppConfigurationItemKey.PhoneNumberRegex);
					try
					{
						// Matching an empty string only tests that the pattern compiles; an
						// invalid pattern throws ArgumentException and the configured default is
						// used instead. The result then stays in the static field.
						Regex.Match("", ValidRegex);
					}
					catch (ArgumentException)
					{
						Console.WriteLine("AppConfigError: the given PhoneRegex is not valid, backink up using the default PhoneRegex");
						_ValidRegex = AppConfigurationProvider.Instance.GetDefaultValue(AppConfigurationItemKey.PhoneNumberRegex);
					}
				}
				return _ValidRegex;
			}
		}

		public static bool isValidConfirmEmail(string Email, string EmailConfirm)
		{

			if (Email != null && EmailConfirm != null)
			{
				string lowerEmail = Email.ToLower();
				string lowerEmailConfirm = EmailConfirm.ToLower();

				if (lowerEmailConfirm.Equals(lowerEmail) && IsValidEmail(Email))
				{
					return true;
				}

			}
			return false;
		}



		public static bool IsValidEmail(string value)
		{
			if (value != null)
			{
				// The domain must end in one or more further parts, the last of at least two
				// characters, such as ".co.uk"; a single-label domain does not match.
				Match match = Regex.Match(value, @"^([\w\.\-]+)@([\w\-]+)((\.[\w\-]+)*(\.\w{2,}))$");
				if (match.Success)
				{
					return true;
				}
				
			}
			return false;
		}

		public static bool IsValidPhoneNumber(string PhoneNumber)
		{
			if (PhoneNumber != null)
			{
				// Regex.Match succeeds on a match anywhere in the input unless the configured
				// pattern is anchored.
				Match m = Regex.Match(PhoneNumber, ValidRegex);
				if (m.Success)
				{
					return true;
				}
				
            }
			return false;
		}


    }
}
