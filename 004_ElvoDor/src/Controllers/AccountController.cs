/*
 * Handles sign-in, sign-out, registration and password change for users. Each posted action first
 * checks its form fields and records problems in ModelState. If any error was recorded, it shows
 * the same view again. Otherwise it calls IMembershipService to check or change the account, and
 * IFormsAuthentication to set or clear the login cookie. The default constructor plugs in the two
 * classes further down, which pass calls straight to the configured membership provider and
 * FormsAuthentication. The other constructor accepts any implementations. The register and
 * change-password actions put the provider's minimum password length into ViewData on every
 * request, so their views can show it.
 */
using System;
using System.Web.Mvc;
using System.Web.Security;

namespace ElvoDor.Controllers
{
    /// <summary>
    /// Log on, log off, register and change password, through the forms authentication and
    /// membership services.
    /// </summary>
    public class AccountController : Controller
    {
        /// <summary>
        /// Creates the default cookie and membership services and passes them to the constructor
        /// below.
        /// </summary>
        public AccountController() : this(new FormsAuthenticationService(), new AccountMembershipService())
        {
        }

        /// <summary>
        /// Stores the two services; every action reaches cookies and accounts only through these
        /// properties.
        /// </summary>
        public AccountController(IFormsAuthentication formsAuth, IMembershipService membershipService)
        {
            FormsAuth = formsAuth;
            MembershipService = membershipService;
        }

        public IFormsAuthentication FormsAuth { get; private set; }
        public IMembershipService MembershipService { get; private set; }

        public ActionResult LogOn()
        {
            return View();
        }

        [AcceptVerbs(HttpVerbs.Post)]
        public ActionResult LogOn(string userName, string password, bool? rememberMe, string returnUrl)
        {
            // The else-if chain records at most one error. ValidateUser is called only when both
            // fields are non-empty, so the provider is never asked about a blank name or password.
            if (String.IsNullOrEmpty(userName))
                ModelState.AddModelError("username", "You must specify a username.");
            else if (String.IsNullOrEmpty(password))
                ModelState.AddModelError("password", "You must specify a password.");
            else if (!MembershipService.ValidateUser(userName, password))
                ModelState.AddModelError("_FORM", "The username or password provided is incorrect.");
            if (!ModelState.IsValid)
                return View();

            // An unchecked remember-me box arrives as null and signs in with a session cookie
            // instead of a persistent one.
            FormsAuth.SignIn(userName, rememberMe ?? false);
            // A non-empty returnUrl takes priority; otherwise the user goes to the Board action of
            // the Website controller.
            if (!String.IsNullOrEmpty(returnUrl))
                return Redirect(returnUrl);
            return RedirectToAction("Board", "Website");
        }

        public ActionResult LogOff()
        {
            FormsAuth.SignOut();
            return RedirectToAction("LogOn");
        }

        public ActionResult Register()
        {
            ViewData["PasswordLength"] = MembershipService.MinPasswordLength;
            return View();
        }

        [AcceptVerbs(HttpVerbs.Post)]
        public ActionResult Register(string userName, string email, string password, string confirmPassword)
        {
            // Set before validation so that a form shown again with errors still displays the
            // required length.
            ViewData["PasswordLength"] = MembershipService.MinPasswordLength;
            // These checks are independent, unlike the chain in LogOn, so a form missing both name
            // and email shows both errors at once.
            if (String.IsNullOrEmpty(userName))
                ModelState.AddModelError("username", "You must specify a username.");
            if (String.IsNullOrEmpty(email))
                ModelState.AddModelError("email", "You must specify an email address.");
            ValidateNewPassword("password", password, confirmPassword);
            if (ModelState.IsValid)
            {
                // The provider is asked to create the user only after every local check has
                // passed.
                MembershipCreateStatus status = MembershipService.CreateUser(userName, password, email);
                if (status == MembershipCreateStatus.Success)
                {
                    // A new account is signed in straight away with a non-persistent cookie.
                    FormsAuth.SignIn(userName, false);
                    return RedirectToAction("Board", "Website");
                }
                // The status enum is added by name, so a taken user name shows as "The user could
                // not be created: DuplicateUserName."
                ModelState.AddModelError("_FORM", "The user could not be created: " + status + ".");
            }
            return View();
        }

        [Authorize]
        public ActionResult ChangePassword()
        {
            ViewData["PasswordLength"] = MembershipService.MinPasswordLength;
            return View();
        }

        [Authorize]
        [AcceptVerbs(HttpVerbs.Post)]
        public ActionResult ChangePassword(string currentPassword, string newPassword, string confirmPassword)
        {
            ViewData["PasswordLength"] = MembershipService.MinPasswordLength;
            if (String.IsNullOrEmpty(currentPassword))
                ModelState.AddModelError("currentPassword", "You must specify a current password.");
            ValidateNewPassword("newPassword", newPassword, confirmPassword);
            if (ModelState.IsValid)
            {
                // The account name comes from the signed-in identity, which [Authorize] guarantees
                // is present here.
                if (MembershipService.ChangePassword(User.Identity.Name, currentPassword, newPassword))
                    return RedirectToAction("ChangePasswordSuccess");
                // The provider returns only a bool, so one message covers both a wrong current
                // password and a rejected new one.
                ModelState.AddModelError("_FORM", "The current password is incorrect or the new password is invalid.");
            }
            return View();
        }

        public ActionResult ChangePasswordSuccess()
        {
            return View();
        }

        /// <summary>
        /// Checks length before confirmation. With MinPasswordLength 6, the password "abc" gives
        /// only the length error, filed under key. A mismatch is filed under _FORM, not key.
        /// </summary>
        private void ValidateNewPassword(string key, string password, string confirmPassword)
        {
            if (password == null || password.Length < MembershipService.MinPasswordLength)
                ModelState.AddModelError(key, "You must specify a password of " + MembershipService.MinPasswordLength + " or more characters.");
            else if (password != confirmPassword)
                ModelState.AddModelError("_FORM", "The new password and confirmation password do not match.");
        }
    }

    /// <summary>
    /// Passes sign-in and sign-out straight to FormsAuthentication, which sets or removes the
    /// authentication cookie.
    /// </summary>
    public class FormsAuthenticationService : IFormsAuthentication
    {
        public void SignIn(string userName, bool createPersistentCookie)
        {
            FormsAuthentication.SetAuthCookie(userName, createPersistentCookie);
        }

        public void SignOut()
        {
            FormsAuthentication.SignOut();
        }
    }

    /// <summary>
    /// Forwards each call to Membership.Provider, the default configured provider, reading it again
    /// on every call.
    /// </summary>
    public class AccountMembershipService : IMembershipService
    {
        public int MinPasswordLength
        {
            get { return Membership.Provider.MinRequiredPasswordLength; }
        }

        public bool ValidateUser(string userName, string password)
        {
            return Membership.Provider.ValidateUser(userName, password);
        }

        public MembershipCreateStatus CreateUser(string userName, string password, string email)
        {
            MembershipCreateStatus status;
            // Creates an approved user with no password question, answer or provider key. The
            // result is reported only through status.
            Membership.Provider.CreateUser(userName, password, email, null, null, true, null, out status);
            return status;
        }

        public bool ChangePassword(string userName, string oldPassword, string newPassword)
        {
            return Membership.Provider.ChangePassword(userName, oldPassword, newPassword);
        }
    }

    public interface IFormsAuthentication
    {
        void SignIn(string userName, bool createPersistentCookie);
        void SignOut();
    }


    public interface IMembershipService
    {
        int MinPasswordLength { get; }

        bool ValidateUser(string userName, string password);
        MembershipCreateStatus CreateUser(string userName, string password, string email);
        bool ChangePassword(string userName, string oldPassword, string newPassword);
    }
}
