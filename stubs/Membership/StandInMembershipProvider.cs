// Stand-in for the SQL membership store (can't be had here): a plain sign-in that keeps its users
// in memory. The provider's config gives minRequiredPasswordLength and its first users as
// users="name:password;name:password". Only what the site calls is provided.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web.Security;

namespace MembershipStandIn
{
    public class StandInMembershipProvider : MembershipProvider
    {
        private readonly Dictionary<string, string> _passwords = new Dictionary<string, string>();
        private int _min_password_length;

        public override void Initialize(string name, NameValueCollection config)
        {
            base.Initialize(name, config);
            // With no minRequiredPasswordLength in the config the minimum is 6 here, whereas
            // SqlMembershipProvider defaults to 7.
            _min_password_length = int.Parse(config["minRequiredPasswordLength"] ?? "6");
            foreach (string user in (config["users"] ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                _passwords[user.Split(':')[0]] = user.Split(':')[1];
        }

        public override int MinRequiredPasswordLength { get { return _min_password_length; } }

        /// <summary>
        /// Failed attempts are neither counted nor locking, whereas SqlMembershipProvider by
        /// default locks a user out after 5 bad passwords within 10 minutes.
        /// </summary>
        public override bool ValidateUser(string username, string password)
        {
            lock (_passwords)
                return _passwords.ContainsKey(username) && _passwords[username] == password;
        }

        public override MembershipUser CreateUser(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, object providerUserKey, out MembershipCreateStatus status)
        {
            lock (_passwords)
            {
                if (_passwords.ContainsKey(username))
                    status = MembershipCreateStatus.DuplicateUserName;
                else if (password == null || password.Length < _min_password_length)
                    status = MembershipCreateStatus.InvalidPassword;
                else
                {
                    _passwords.Add(username, password);
                    status = MembershipCreateStatus.Success;
                    // The user name is given as the provider user key and the providerUserKey
                    // argument is ignored, whereas SqlMembershipProvider keys users by a Guid.
                    return new MembershipUser(Name, username, username, email, passwordQuestion, null, isApproved, false, DateTime.Now, DateTime.Now, DateTime.Now, DateTime.Now, DateTime.MinValue);
                }
                return null;
            }
        }

        public override bool ChangePassword(string username, string oldPassword, string newPassword)
        {
            lock (_passwords)
            {
                // Only the length of the new password is checked and no ValidatingPassword event
                // is raised, unlike SqlMembershipProvider.
                if (!ValidateUser(username, oldPassword) || newPassword.Length < _min_password_length)
                    return false;
                _passwords[username] = newPassword;
                return true;
            }
        }

        public override string ApplicationName { get; set; }
        public override bool EnablePasswordReset { get { return false; } }
        public override bool EnablePasswordRetrieval { get { return false; } }
        public override int MaxInvalidPasswordAttempts { get { return int.MaxValue; } }
        public override int MinRequiredNonAlphanumericCharacters { get { return 0; } }
        public override int PasswordAttemptWindow { get { return 0; } }
        /// <summary>
        /// Passwords are kept unhashed here, whereas SqlMembershipProvider hashes them by default.
        /// </summary>
        public override MembershipPasswordFormat PasswordFormat { get { return MembershipPasswordFormat.Clear; } }
        public override string PasswordStrengthRegularExpression { get { return ""; } }
        public override bool RequiresQuestionAndAnswer { get { return false; } }
        public override bool RequiresUniqueEmail { get { return false; } }

        public override bool ChangePasswordQuestionAndAnswer(string username, string password, string newPasswordQuestion, string newPasswordAnswer) { throw new NotSupportedException(); }
        public override bool DeleteUser(string username, bool deleteAllRelatedData) { throw new NotSupportedException(); }
        public override MembershipUserCollection FindUsersByEmail(string emailToMatch, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override MembershipUserCollection FindUsersByName(string usernameToMatch, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override MembershipUserCollection GetAllUsers(int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override int GetNumberOfUsersOnline() { throw new NotSupportedException(); }
        public override string GetPassword(string username, string answer) { throw new NotSupportedException(); }
        public override MembershipUser GetUser(string username, bool userIsOnline) { throw new NotSupportedException(); }
        public override MembershipUser GetUser(object providerUserKey, bool userIsOnline) { throw new NotSupportedException(); }
        public override string GetUserNameByEmail(string email) { throw new NotSupportedException(); }
        public override string ResetPassword(string username, string answer) { throw new NotSupportedException(); }
        public override bool UnlockUser(string userName) { throw new NotSupportedException(); }
        public override void UpdateUser(MembershipUser user) { throw new NotSupportedException(); }
    }
}
