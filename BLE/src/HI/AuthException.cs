/*
 * Defines the error raised when authentication with a device fails, the numeric failure codes, and
 * one subclass per failure so a catch clause can pick out a single case. ThrowAuthExceptionOnCode
 * turns a status byte into the matching subclass, returns quietly on 0, and falls back to a plain
 * AuthException for any code it has no case for. Every exception keeps the raw byte in ErrorCode,
 * so a handler that catches the base type can still switch on the number. The trusted-bond
 * subclasses at the end set their own code and take only the device.
 */
namespace BLE.HI
{
	public class AuthException : BLEDeviceException
	{
		/// <summary>
		/// Codes 1 to 25 are the values ThrowAuthExceptionOnCode maps to subclasses; 0 has no
		/// constant because the switch treats it as success.
		/// </summary>
		public const byte FAIL_AUTH_NOT_SUPPORTED = 1;
		public const byte FAIL_AUTH_TIMEOUT = 2;
		public const byte FAIL_AUTH_BLOCKED = 3;
		public const byte FAIL_CERTIFICATE_TYPE_NOT_SUPPORTED = 4;
		public const byte FAIL_TYPE_INDEX_NOT_SUPPORTED = 5;
		public const byte FAIL_INPUT_LENGTH_NOT_ACCEPTED = 6;
		public const byte FAIL_SIGNATURE_VERIFICATION = 7;
		public const byte FAIL_ENCRYPTION_LENGTH = 8;
		public const byte FAIL_PLAINTEXT_PARAMETERS = 9;
		public const byte FAIL_TOKEN_NEEDED = 10;
		public const byte FAIL_DECRYPT_ERROR = 11;
		public const byte FAIL_TOKEN_NOT_ACCEPTED = 12;
		public const byte FAIL_CREDENTIALS_REJECTED = 13;
		public const byte FAIL_CONNECTION_TYPE_NOT_ACCEPTED = 14;
		public const byte FAIL_TYPE_NOT_SUPPORTED = 15;
		public const byte FAIL_INDEX_NOT_SUPPORTED = 16;
		public const byte FAIL_APP_AUTH_METHOD_NOT_SUPPORTED = 17;
		public const byte FAIL_APP_AUTH_PASSCODE_NOT_ACCEPTED = 18;
		public const byte FAIL_AUTH_NOT_ACCEPTED = 19;
		public const byte FAIL_SHARED_INDEX_NOT_SUPPORTED = 20;
		public const byte FAIL_HI_WAITS_FOR_REBOOT = 21;
		public const byte FAIL_AUTH_INTERRUPTED = 22;
		public const byte FAIL_TYPE_AND_CERTIFICATE_NOT_ACCEPTED = 23;
		public const byte FAIL_HI_NOT_READY_YET = 24;
		public const byte FAIL_HI_NOT_FINISHED_YET = 25;
		/// <summary>
		/// Codes 252 to 255 count down from the top of the byte range, apart from the low codes.
		/// The switch has no case for them, so a status byte with one of these values yields a
		/// plain AuthException and not the trusted-bond subclasses.
		/// </summary>
		public const byte FAIL_NO_TRUSTED_BOND = 255;
		public const byte FAIL_WRONG_TRUSTED_BOND_METHOD = 254;
		public const byte FAIL_CANNOT_CREATE_TRUSTED_BOND = 253;
		public const byte FAIL_TRUSTED_BOND_TIMEOUT = 252;

		/// <summary>
		/// The setter is private, so the code is fixed once the constructor has run.
		/// </summary>
		public byte ErrorCode { get; private set; }

		/// <summary>
		/// The code is stored as given and is not checked against the constants, so any byte value
		/// is accepted.
		/// </summary>
		public AuthException(IBLEDevice device, byte errorCode)
			: base(device)
		{
			ErrorCode = errorCode;	
		}

		/// <summary>
		/// Returns normally only for 0 and throws for every other byte. For example, code 13 throws
		/// CredentialsRejected with ErrorCode 13, and code 40 reaches the default and throws
		/// AuthException with ErrorCode 40.
		/// </summary>
		internal static void ThrowAuthExceptionOnCode(IBLEDevice device, byte code)
		{
			switch (code) {
			case 0:
				return;
			// Both 1 and 19 produce AuthNotAccepted, so a caller that must tell them apart has to
			// read ErrorCode.
			case AuthException.FAIL_AUTH_NOT_SUPPORTED:
				throw new AuthNotAccepted (device, code);
			case AuthException.FAIL_AUTH_TIMEOUT:
				throw new AuthTimeOut (device, code);
			case AuthException.FAIL_AUTH_BLOCKED:
				throw new AuthBlocked (device, code);
			case AuthException.FAIL_CERTIFICATE_TYPE_NOT_SUPPORTED:
				throw new CertificateTypeNotSupported (device, code);
			case AuthException.FAIL_TYPE_INDEX_NOT_SUPPORTED:
				throw new TypeIndexNotSupported (device, code);
			case AuthException.FAIL_INPUT_LENGTH_NOT_ACCEPTED:
				throw new InputLengthNotSupported (device, code);
			case AuthException.FAIL_SIGNATURE_VERIFICATION:
				throw new SignatureVerification (device, code);
			case AuthException.FAIL_ENCRYPTION_LENGTH:
				throw new EncryptedLength (device, code);
			case AuthException.FAIL_PLAINTEXT_PARAMETERS:
				throw new PlainTextParameters (device, code);
			case AuthException.FAIL_TOKEN_NEEDED:
				throw new TokenNeeded (device, code);
			case AuthException.FAIL_DECRYPT_ERROR:
				throw new DecryptError (device, code);
			case AuthException.FAIL_TOKEN_NOT_ACCEPTED:
				throw new TokenNotAccepted (device, code);
			case AuthException.FAIL_CREDENTIALS_REJECTED:
				throw new CredentialsRejected (device, code);
			case AuthException.FAIL_CONNECTION_TYPE_NOT_ACCEPTED:
				throw new ConnectionTypeNotAccepted (device, code);
			case AuthException.FAIL_TYPE_NOT_SUPPORTED:
				throw new TypeNotSupported (device, code);
			case AuthException.FAIL_INDEX_NOT_SUPPORTED:
				throw new IndexNotSupported (device, code);
			case AuthException.FAIL_APP_AUTH_METHOD_NOT_SUPPORTED:
				throw new AppAuthMethodNotSupported (device, code);
			case AuthException.FAIL_APP_AUTH_PASSCODE_NOT_ACCEPTED:
				throw new AppAuthPasscodeNotAccepted (device, code);
			case AuthException.FAIL_AUTH_NOT_ACCEPTED:
				throw new AuthNotAccepted (device, code);
			case AuthException.FAIL_SHARED_INDEX_NOT_SUPPORTED:
				throw new SharedIndexNotSupported (device, code);
			case AuthException.FAIL_HI_WAITS_FOR_REBOOT:
				throw new HIWaitsForReboot (device, code);
			case AuthException.FAIL_AUTH_INTERRUPTED:
				throw new AuthInterrupted (device, code);
			case AuthException.FAIL_TYPE_AND_CERTIFICATE_NOT_ACCEPTED:
				throw new TypeAndCertificateNotAccepted (device, code);
			case AuthException.FAIL_HI_NOT_READY_YET:
				throw new HINotReadyYet (device, code);
			case AuthException.FAIL_HI_NOT_FINISHED_YET:
				throw new HINotFinishedYet (device, code);
			// unknown error codes raise the generic exception
			default:
				// This covers 26 to 251 as well as the four trusted-bond codes.
				throw new AuthException(device, code);
			}
		}
	}

	/// <summary>
	/// ThrowAuthExceptionOnCode produces neither this class nor AuthIsNotStarted. They are only
	/// created by constructing them directly, with whatever code the caller passes.
	/// </summary>
	public class CouldNotCreateAppDirect : AuthException
	{
		public CouldNotCreateAppDirect(IBLEDevice device, byte errorCode) : base(device, errorCode) {}
	}

	public class AuthIsNotStarted : AuthException
	{
		public AuthIsNotStarted(IBLEDevice device, byte errorCode) : base(device, errorCode) {}
	}

	/// <summary>
	/// The subclasses from here through HINotFinishedYet add no state or behaviour. Each passes its
	/// code unchanged to AuthException and exists only so it can be caught by type.
	/// </summary>
	public class AuthTimeOut : AuthException
	{
		public AuthTimeOut(IBLEDevice device, byte errorCode) : base(device, errorCode) {}
	}

	public class AuthBlocked : AuthException
	{
		public AuthBlocked(IBLEDevice device, byte errorCode) : base(device, errorCode) {}
	}

	public class CertificateTypeNotSupported : AuthException
	{
		public CertificateTypeNotSupported(IBLEDevice device, byte errorCode) : base(device, errorCode) {}
	}

	public class TypeIndexNotSupported : AuthException
	{
		public TypeIndexNotSupported(IBLEDevice device, byte errorCode) : base(device, errorCode) {}
	}

	public class InputLengthNotSupported : AuthException
	{
		public InputLengthNotSupported(IBLEDevice device, byte errorCode) : base(device, errorCode) {}
	}

	public class SignatureVerification : AuthException
	{
		public SignatureVerification(IBLEDevice device, byte errorCode) : base(device, errorCode) {}
	}

	public class EncryptedLength : AuthException
	{
		public EncryptedLength(IBLEDevice device, byte errorCode) : base(device, errorCode) {}
	}

	public class PlainTextParameters : AuthException
	{
		public PlainTextParameters(IBLEDevice device, byte errorCode) : base(device, errorCode) {}
	}

	public class TokenNeeded : AuthException
	{
		public TokenNeeded(IBLEDevice device, byte errorCode) : base(device, errorCode) {}
	}

	public class DecryptError : AuthException
	{
		public DecryptError(IBLEDevice device, byte errorCode) : base(device, errorCode) {}
	}

	public class TokenNotAccepted : AuthException
	{
		public TokenNotAccepted(IBLEDevice device, byte errorCode) : base(device, errorCode) {}
	}

	public class CredentialsRejected : AuthException
	{
		public CredentialsRejected(IBLEDevice device, byte errorCode) : base(device, errorCode) {}
	}

	public class ConnectionTypeNotAccepted : AuthException
	{
		public ConnectionTypeNotAccepted(IBLEDevice device, byte errorCode) : base(device, errorCode) {}
	}

	public class TypeNotSupported : AuthException
	{
		public TypeNotSupported(IBLEDevice device, byte errorCode) : base(device, errorCode) {}
	}

	public class IndexNotSupported : AuthException
	{
		public IndexNotSupported(IBLEDevice device, byte errorCode) : base(device, errorCode) {}
	}

	public class AppAuthMethodNotSupported : AuthException
	{
		public AppAuthMethodNotSupported(IBLEDevice device, byte errorCode) : base(device, errorCode) {}
	}

	public class AppAuthPasscodeNotAccepted : AuthException
	{
		public AppAuthPasscodeNotAccepted(IBLEDevice device, byte errorCode) : base(device, errorCode) {}
	}

	public class AuthNotAccepted : AuthException
	{
		public AuthNotAccepted(IBLEDevice device, byte errorCode) : base(device, errorCode) {}
	}

	public class SharedIndexNotSupported : AuthException
	{
		public SharedIndexNotSupported(IBLEDevice device, byte errorCode) : base(device, errorCode) {}
	}

	public class HIWaitsForReboot : AuthException
	{
		public HIWaitsForReboot(IBLEDevice device, byte errorCode) : base(device, errorCode) {}
	}

	public class AuthInterrupted : AuthException
	{
		public AuthInterrupted(IBLEDevice device, byte errorCode) : base(device, errorCode) {}
	}

	public class TypeAndCertificateNotAccepted : AuthException
	{
		public TypeAndCertificateNotAccepted(IBLEDevice device, byte errorCode) : base(device, errorCode) {}
	}

	public class HINotReadyYet : AuthException
	{
		public HINotReadyYet(IBLEDevice device, byte errorCode) : base(device, errorCode) {}
	}

	public class HINotFinishedYet : AuthException
	{
		public HINotFinishedYet(IBLEDevice device, byte errorCode) : base(device, errorCode) {}
	}

	/// <summary>
	/// These four subclasses fix ErrorCode to their matching constant; for example,
	/// TrustedBondTimeoutException always reports 252.
	/// </summary>
	public class TrustedBondTimeoutException : AuthException
	{
		public TrustedBondTimeoutException(IBLEDevice device) : base(device, FAIL_TRUSTED_BOND_TIMEOUT) {}
	}

	public class CannotCreateTrustedBondException : AuthException
	{
		public CannotCreateTrustedBondException(IBLEDevice device) : base(device, FAIL_CANNOT_CREATE_TRUSTED_BOND) {}
	}

	public class WrongTrustedBondMethodException : AuthException
	{
		public WrongTrustedBondMethodException(IBLEDevice device) : base(device, FAIL_WRONG_TRUSTED_BOND_METHOD) {}
	}

	public class NoTrustedBondException : AuthException
	{
		public NoTrustedBondException(IBLEDevice device) : base(device, FAIL_NO_TRUSTED_BOND) {}
	}
}
