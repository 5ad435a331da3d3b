/*
 * Validates and packages the form fields of the account screens: login, registration, password and
 * secret-question changes, and old-account recovery. RegistrationInfo holds the shared fields and
 * small checks. Each check returns a localized message, or null when it passes. Every subclass
 * overrides GetErrorDetail to chain the checks it needs with ??, so the first failing check's
 * message wins and null means the form is valid. IsValid reports that null result. Each subclass's
 * CreateRequest turns the fields into its API request object and runs no checks itself.
 */
using President.Networking;
using President.Models;
using President.Models.Apis.SetUp;
using President.Models.Apis;

namespace President.Models {
	public class AccountChangePasswordInfo : RegistrationInfo {
		
		public string currentPassword { get; set; }

		/// <summary>
		/// Checks run in this order: the current password against the same length rules as a new
		/// one, then the new password, then whether it matches its confirmation.
		/// </summary>
		public override string GetErrorDetail() {
			return this.PasswordError(this.currentPassword) ?? this.PasswordError() ?? this.PasswordCheckError();
		}

		/// <summary>
		/// Virtual so the Google variant below can send a different request built from the same
		/// three fields.
		/// </summary>
		public virtual Api<None> CreateRequest() {
			return new ChangePassword(this.currentPassword, this.password, this.passwordConfirm);
		}
	}

	public class GoogleAccountChangePasswordInfo : AccountChangePasswordInfo 
	{
		public override President.Networking.Api<None> CreateRequest ()
		{
			return new ChangePasswordGoogle (this.currentPassword, password, passwordConfirm);
		}
	}

	public class AccountChangeQuestionInfo : RegistrationInfo {
		public override string GetErrorDetail() {
			return this.SecretError();
		}

		public ChangeQuestion CreateRequest() {
			return new ChangeQuestion(this.secretQuestionType, this.secretAnswer);
		}
	}

	/// <summary>
	/// For old account.
	/// </summary>
	public class ForgotAccountInfo : RegistrationInfo {

		public string userName { get; set; }
		public string rank { get; set; }
		
		public int accountType { get; set; }

		/// <summary>
		/// Google-type accounts must also give a secret answer. For other types the check order is
		/// email, user name, then rank.
		/// </summary>
		public override string GetErrorDetail() {
			if (accountType == (int)Constants.Apis.SetUp.AccountType.GOOGLE) {
				return this.EmailError() ?? this.SecretError() ?? this.UserNameError() ?? this.UserRankError();
			}
			else {
				return this.EmailError() ?? this.UserNameError() ?? this.UserRankError();
			}
		}

		private string UserNameError() {
			if (string.IsNullOrEmpty(this.userName)) {
				return GameString.GetString(Message.Common_msg.ACCOUNT_FORGOT_USER_NAME);
			}
			return null;
		}

		private string UserRankError() {
			if (string.IsNullOrEmpty(this.rank)) {
				return GameString.GetString(Message.Common_msg.ACCOUNT_FORGOT_USER_RANK);
			}
			return null;
		}
	}

	/// <summary>
	/// For google login.
	/// </summary>
	public class GoogleLoginAccountInfo : RegistrationInfo {
		public GoogleAccount account { get; set; }

		public override string GetErrorDetail() {
			// PC環境はプロトタイプのためEmail欄を確保
			return Native.isAndroid ? this.PasswordError() : (this.EmailError() ?? this.PasswordError());
		}

		/// <summary>
		/// On Android, account must be set before this call, because its name and key are read
		/// directly. On other platforms it is replaced by one built from mail with an empty key.
		/// </summary>
		public AdvancedLoginGoogle CreateRequest(string deviceId) {
			// PC環境はプロトタイプのためプログラム内でアカウント情報を作成
			if (!Native.isAndroid) {
				account = new GoogleAccount();
				account.name = mail;
				account.key  = string.Empty;
			}
			return new AdvancedLoginGoogle(this.account.name, this.account.key, this.password, deviceId);
		}
	}

	// For production & corporation environment.
	public class LoginAccountInfo : RegistrationInfo {
		public override string GetErrorDetail() {
			return this.EmailError() ?? this.PasswordError();
		}

		public AdvancedLogin CreateRequest(string deviceId) {
			return new AdvancedLogin(this.mail, this.password, deviceId);
		}
	}

	public class RegisterAccountInfo : RegistrationInfo {
		public override string GetErrorDetail() {
			return this.EmailError() ?? this.PasswordError() ?? this.PasswordCheckError() ?? this.SecretError();
		}

		public RegisterEmailAccount CreateRequest() {
			return new RegisterEmailAccount(this.mail, this.password, this.passwordConfirm, this.secretQuestionType, this.secretAnswer);
		}
	}

	public class RegisterGoogleAccountInfo : RegistrationInfo {
		public GoogleAccount account { get; set; }

		public override string GetErrorDetail() {
			return this.PasswordError() ?? this.PasswordCheckError();
		}

		/// <summary>
		/// Copies the Google account name into mail as a side effect, so later reads of mail see
		/// that address. account must be set first.
		/// </summary>
		public RegisterGoogleAccount CreateRequest() {
			this.mail = this.account.name;
			return new RegisterGoogleAccount(this.account.name, this.account.key, this.password);
		}
	}

	/// <summary>
	/// secretQuestionType starts at 1, so secretQuestion has a number to build its key from before
	/// one is picked.
	/// </summary>
	public class RegistrationInfo {
		public RegistrationInfo() {
			this.secretQuestionType = 1;
		}

		static readonly int MAX_LENGTH_EMAIL = 255;
		static readonly int MIN_LENGTH_EMAIL = 6;
		static readonly int MAX_LENGTH_PASSWORD = 255;
		static readonly int MIN_LENGTH_PASSWORD = 6;
		static readonly int MAX_LENGTH_SECRET = 45;

		public string mail { get; set; }
		public string password { get; set; }
		public string passwordConfirm { get; set; }
		public int secretQuestionType { get; set; }
		public string secretAnswer { get; set; }

		/// <summary>
		/// Builds the lookup key from the number; for example, type 3 looks up SECRET_QUESTION_3.
		/// </summary>
		public string secretQuestion {
			get {
				return GameString.GetString("SECRET_QUESTION_" + this.secretQuestionType);
			}
		}

		public bool IsValid() {
			return null == this.GetErrorDetail();
		}

		/// <summary>
		/// The base returns null, so a plain RegistrationInfo always counts as valid.
		/// </summary>
		public virtual string GetErrorDetail() {
			return null;
		}

		/// <summary>
		/// Empty or null is reported before length. The limits are inclusive, so 6 to 255
		/// characters pass and a 5-character address is too short.
		/// </summary>
		protected string EmailError() {
			if (string.IsNullOrEmpty(this.mail)) {
				return GameString.GetString(Message.Common_msg.REGISTER_ERROR_EMPTY_EMAIL);
			}
			if (this.mail.Length > MAX_LENGTH_EMAIL) {
				return GameString.GetString(Message.Common_msg.REGISTER_ERROR_TOO_LONG_EMAIL);
			}
			if (this.mail.Length < MIN_LENGTH_EMAIL) {
				return GameString.GetString(Message.Common_msg.REGISTER_ERROR_TOO_SHORT_EMAIL);
			}
			return null;
		}

		protected string PasswordError() {
			return this.PasswordError(this.password);
		}

		/// <summary>
		/// Shared by the new-password and current-password checks. It applies the same 6 to 255
		/// rule and reports empty or null first.
		/// </summary>
		protected string PasswordError(string p) {
			if (string.IsNullOrEmpty(p)) {
				return GameString.GetString(Message.Common_msg.REGISTER_ERROR_EMPTY_PASSWORD);
			}
			if (p.Length > MAX_LENGTH_PASSWORD) {
				return GameString.GetString(Message.Common_msg.REGISTER_ERROR_TOO_LONG_PASSWORD);
			}
			if (p.Length < MIN_LENGTH_PASSWORD) {
				return GameString.GetString(Message.Common_msg.REGISTER_ERROR_TOO_SHORT_PASSWORD);
			}
			return null;
		}

		/// <summary>
		/// Uses plain string equality, so two nulls count as matching. The empty case is left to
		/// PasswordError, which runs before this check in every chain in this file.
		/// </summary>
		protected string PasswordCheckError() {
			if (this.password != this.passwordConfirm) {
				return GameString.GetString(Message.Common_msg.REGISTER_ERROR_PASSWORD_NOT_MATCH);
			}
			return null;
		}

		/// <summary>
		/// Requires only a non-empty answer of at most 45 characters. There is no minimum beyond
		/// one character.
		/// </summary>
		protected string SecretError() {
			if (string.IsNullOrEmpty(this.secretAnswer)) {
				return GameString.GetString(Message.Common_msg.REGISTER_ERROR_EMPTY_SECRET_ANSWER);
			}
			if (this.secretAnswer.Length > MAX_LENGTH_SECRET) {
				return GameString.GetString(Message.Common_msg.REGISTER_ERROR_TOO_LONG_SECRET);
			}
			return null;
		}
	}
}
