using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Versioning;

namespace Vellalor.digiTICKET.Data.Client
{
    /// <summary>
    /// Entry point for signing an officer in, connected or disconnected, and for making sure the
    /// device holds usable ticket books afterwards. On success the signed-in officer becomes
    /// User.Current.
    /// </summary>
    public static class LoginHelper
    {        
        #region fields

        #region messages
        private const string LAST_LOGINS_KEY = "LastLogins";
        private const string INVALID_USER_ID_PASSWORD_MESSAGE = "Invalid User ID, Password, or no internet connection detected.  Please verify your Network Status and/or login information and try again.";
        private const string CHECK_OUT_EMPTY_TICKETS_MESSAGE = "You currently have no remaining {0} tickets.  Would you like to check out additional tickets?";
        private const string CHECK_OUT_ANY_TICKETS_MESSAGE = "Would you like to check out additional {0} tickets?";
        private const string CANNOT_LOGIN_DISCONNECTED_MESSAGE = "Unable to login in a disconnected state.  Please establish a connection and try again.";
        private const string NO_TICKET_BOOKS_MESSAGE = "You currently do not have ticket books assigned to this device.";
        private const string MUST_CHECKOUT_TICKET_BOOKS_MESSAGE = @"You are required to check out at least one ticket book to this device before logging in.";
        private const string LOGIN_DISCONNECTED_MESSAGE = "You are logging into the application in a disconnected state. Court dates, ordinances, and available citation numbers may be incorrect.";
        /// <summary>
        /// One shared instance is thrown for both "no such officer on the server" and "no matching
        /// local officer", so the caller sees the same text in either case.
        /// </summary>
        private static ValidationException _InvalidLoginException = new ValidationException("Invalid User ID, Password, or no internet connection detected.  Please verify your Network Status and/or login information and try again.");
        #endregion

        #region configurable
        /// <summary>
        /// Read once when the class is first used; a change in configuration takes effect only
        /// after a restart.
        /// </summary>
        public static readonly bool CanLogInDisconnected = Vellalor.digiTICKET.Configuration.Configuration.Current.ClientShared.Login.CanLogInDisconnected;
        public static readonly bool SyncAtLogin = Vellalor.digiTICKET.Configuration.Configuration.Current.ClientShared.Login.SyncAtLogin;
        #endregion
        #endregion

        #region properties
        /// <summary>
        /// Most recent user name first, upper-cased, at most five entries, kept in local settings
        /// so it survives restarts.
        /// </summary>
        public static string[] PreviousLogins
        {
            get
            {
                return LocalSettings.GetArray(LAST_LOGINS_KEY);
            }
            set
            {
                LocalSettings.Set(LAST_LOGINS_KEY, value);
            }
        }
        #endregion

        #region methods
        private static IEnumerable<int> AllAvailableTicketTypeIds
        {
            get
            {
                return from x in Parameter.Lookup("TicketTypes") select x.ParameterId;
            }
        }

        /// <summary>
        /// Moves the user name to the front of the recent-logins list. Failures are handled here
        /// and never stop a login that has already succeeded.
        /// </summary>
        private static void UpdateCachedLogins(string userName)
        {
            try
            {
                userName = userName.ToUpper();
                var currentLogins = PreviousLogins;
                // Skips the write when the same user signs in again. The comparison ignores case,
                // so "smith" after "SMITH" leaves the list untouched.
                if (currentLogins.Length == 0 || !string.Equals(currentLogins[0], userName, StringComparison.CurrentCultureIgnoreCase)) // update cached logins if the last login has changed
                {
                    List<string> newerLogins = new List<string>() { userName.ToUpper() };
                    foreach (var login in currentLogins)
                    {
                        // Drops the older copy of this name so it appears only once, at the front.
                        if (!string.Equals(login, userName, StringComparison.CurrentCultureIgnoreCase)) // skip if this previous login is the same
                        {
                            // copy
                            newerLogins.Add(login);
                            // Stops at five names in total, the new one included. With six stored
                            // names and a new user, the list keeps the new name plus the first
                            // four older names.
                            if (newerLogins.Count == 5)
                                break;
                        }
                    }
                    PreviousLogins = newerLogins.ToArray();
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }
        }
        #endregion

        /// <summary>
        /// Changes an officer's password.
        /// </summary>
        /// <param name="userName">The user's name.</param>
        /// <param name="oldPassword">The user's old password.</param>
        /// <param name="newPassword">The user's new password.</param>
        /// <returns>The newly logged-in officer.</returns>
        public static Officer ChangePassword(string userName, string oldPassword, string newPassword)
        {
            if (!Network.IsConnected)
            {
                throw ExceptionHandler.GetNotConnectedError();
            }
            // The server changes the password and returns the user; the officer is then fetched as
            // in a connected login, but without a ticket-book sync or check.
            User user = Server.Utility.ChangePassword(userName, oldPassword, newPassword);

            //log the officer in with the user id and password of the new officer.
            Officer officer = GetOfficerFromUser_Connected(user);
            if (officer == null)
            {
                throw new InvalidOperationException("Login error");
            }
            OnLoginSuccess(userName, officer);
            return officer;
        }

        #region login
        /// <summary>
        /// Logs in the user in connected or disconnected state, depending on the network connection.
        /// Throws exceptions if the login is unsuccessful.
        /// </summary>
        /// <param name="userName">User name</param>
        /// <param name="password">Password</param>
        public static Officer Login(string userName, string password)
        {
            return Login(userName, password, SyncAtLogin);
        }

        /// <summary>
        /// Logs in the user in connected or disconnected state, depending on the network connection.
        /// Throws exceptions if the login is unsuccessful.
        /// </summary>
        /// <param name="userName">User name</param>
        /// <param name="password">Password</param>
        /// <param name="syncOnLogin">whether to request a ticket book sync from the server</param>
        public static Officer Login(string userName, string password, bool syncOnLogin)
        {
            // Both-empty is tested first so the user gets one message naming both fields instead
            // of only the first missing one.
            if (string.IsNullOrEmpty(userName) && string.IsNullOrEmpty(password))
            {
                throw new ValidationException("Both username and password must have values");
            }
            else if (string.IsNullOrEmpty(userName))
            {
                throw new ValidationException("Username must have a value");
            }
            else if (string.IsNullOrEmpty(password))
            {
                throw new ValidationException("Password must have a value");
            }

            Officer officer;
            if (Network.IsConnected)
            {
                officer = Login_Connected(userName, password, syncOnLogin);
            }
            else
            {
                officer = Login_Disconnected(userName, password);
            }
            
            // throw an exception if the officer is null
            if (officer == null)
            {
                throw new InvalidOperationException("Login error");
            }
			
			// Tested again rather than relying on the earlier branch, so the warning also appears
			// when a connected login fell back to disconnected after a version mismatch, or when
			// the network dropped during login.
			if (!Network.IsConnected)
			{
				// show disconnected message
				MessageHandler.ShowWarning(LOGIN_DISCONNECTED_MESSAGE, "Disconnected Login");
			}

            // Runs only after a non-null officer is returned, so a failed login never changes the
            // recent-logins list or the current user.
            OnLoginSuccess(userName, officer);
            return officer;
        }

        private static void OnLoginSuccess(string userName, Officer officer)
        {
            UpdateCachedLogins(userName);
            UpdateCurrentUser(officer);
        }

        /// <summary>
        /// Clears the Officer cache, sets the specified officer as the active one, and adds them to the officer cache.
        /// </summary>
        /// <param name="officer">The officer to update as the current user.</param>
        public static void UpdateCurrentUser(Officer officer)
        {
            // Passing null signs the current user out by emptying the officer cache.
            if (officer != null)
            {
                Officer.OfficerCache.Load(new Officer[] { officer });
            }
            else
            {
                ((IDatabaseObjectCache)Officer.OfficerCache).Clear();
            }

            User.Current = officer;
        }

        /// <summary>
        /// When syncOnLogin is set, local state is logged out first, then pending ticket books are
        /// allocated and verified; otherwise only the credentials are checked against the server.
        /// </summary>
        private static Officer Login_Connected(string userName, string password, bool syncOnLogin)
        {
            Officer officer;
            try
            {
                // logout
                if (syncOnLogin)
                {
                    LogoutHelper.Logout(null, Officer.GetTemplate());
                }

                // validate username and password
                officer = ValidateUsernamePassword_Connected(userName, password);

                // checkout any pending ticket books
                if (syncOnLogin)
                {
                    Server.Utility.AllocateTicketBooks(officer.UserId, officer.OfficerId);

                    // verify the ticket books
                    officer = VerifyTicketBooks_Connected(officer.UserId, officer);
                }
            }
            catch (VersionException)
            {
                // fallback on disconnected login
                officer = Login_Disconnected(userName, password);
            }

            return officer;
        }
        /// <summary>
        /// Validates the username and password in a connected state
        /// </summary>
        private static Officer ValidateUsernamePassword_Connected(string userName, string password)
        {         
            // validate the username and password credentials
            User user = Server.Utility.Login(userName, password);
            return GetOfficerFromUser_Connected(user);
        }

        private static Officer GetOfficerFromUser_Connected(User user)
        {
            Officer template = Officer.GetTemplate(DataFrameworkObject.ClientTemplateParts);
            template.Signature.IncludeBinaryData();
            // The server lookup goes by user id only; the password stays unchanged in the returned
            // user's data.
            template.UserId = user.UserId;

            // retrieve the officer from the server
            var officers = Server.Select<Officer>(null, template);
            if (officers == null || !officers.Any())
            {
                throw _InvalidLoginException;
            }

            // Throws if the server returns more than one officer for the user id.
            var officer = officers.Single();

            // set the officer password prior to saving locally.
            officer.Password = user.Password;

            return officer;
        }

        /// <summary>
        /// Verifies an officer's ticket books in a connected state
        /// </summary>
        /// <param name="userId">The current user.</param>
        /// <param name="officer"></param>
        public static Officer VerifyTicketBooks_Connected(int? userId, Officer officer)
        {
            // request any additional ticket books if deemed necessary once officer's ticket books are prepared
            
            // get only the ticket categories that the officer is eligible for
            IEnumerable<int> eligibleTicketTypeIds;
            // The officer returned here keeps only the ticket books assigned to this device.
            var serverOfficer = GetEligibleTicketTypeIds(userId, officer, out eligibleTicketTypeIds);

            // checkout the ticket books if the device is eligible for checkout
            if (Device.CurrentDevice.CanCheckoutTicketBooks())
            {
                // get any ticket types for which the officer has no active ticket books
                // the officer's ticket book local Ids are already "jacked" so this can be done on either end
                var ticketTypesWithActiveTicketBooks = serverOfficer.TicketBooks.Where(x => x.TicketNumbersRemaining > 0).Select(x => x.TicketTypeParameterId).ToArray();
                // The officer is offered only the eligible types with no book left that has
                // numbers remaining; a type with an empty book is still offered.
                var remainingTicketTypes = eligibleTicketTypeIds.Except(ticketTypesWithActiveTicketBooks);

                // prompt on checkout
                if (PromptCheckOutTicketBooks_Connected(userId, serverOfficer, remainingTicketTypes.ToList(), Device.CurrentDevice))
                {
                    // refresh the server officer
                    serverOfficer = GetServerOfficer_Connected(userId, serverOfficer, false);
                }
            }

            // verify that the officer now has ticket books
            if (!serverOfficer.TicketBooks.Any(x => x.TicketNumbersRemaining > 0))
            {
                // Thrown when the officer still has no ticket numbers on this device, even after
                // the prompts, so the login fails and nothing is saved locally.
                throw new ValidationException(NO_TICKET_BOOKS_MESSAGE);
            }

            // The local save happens only after the check passes, so disconnected logins later
            // find an officer who has usable ticket books.
            DataAccessLocal.Save(userId, serverOfficer);

            return serverOfficer;
        }

        /// <summary>
        /// Allows the caller to check out any Ticket Books assigned to the officer.
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="officer">Defaults to the current device</param>
        /// <param name="isCheckoutAdditional"></param>
        public static Officer CheckOutAdditionalTicketBooks(int? userId, Officer officer, bool isCheckoutAdditional)
        {
            // request any additional ticket books if deemed necessary once officer's ticket books are prepared

            // get only the ticket categories that the officer is eligible for
            IEnumerable<int> eligibleTicketTypeIds;
            // Unlike login, every eligible type is offered, even types that still have numbers
            // left.
            var serverOfficer = GetEligibleTicketTypeIds(userId, officer, out eligibleTicketTypeIds);

            // checkout the ticket books if the device is eligible for checkout
            if (serverOfficer.CanCheckoutTicketBooks())
            {
                // prompt on checkout
                if (PromptCheckOutTicketBooks_Connected(userId, serverOfficer, eligibleTicketTypeIds, User.Current))
                {
                    // refresh the server officer
                    serverOfficer = GetServerOfficer_Connected(userId, serverOfficer, false);
                }
            }

            // verify that the officer now has ticket books
            if (!serverOfficer.TicketBooks.Any(x => x.TicketNumbersRemaining > 0))
            {
                throw new ValidationException(NO_TICKET_BOOKS_MESSAGE);
            }

            DataAccessLocal.Save(userId, serverOfficer);

            return serverOfficer;
        }

        /// <summary>
        /// Returns the officer from the server based on the existing officer, removing any ticket books allocated to other devices.
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="officer"></param>
        /// <param name="eligibleTicketTypeIds">Ticket type Ids for which the officer is eligible.  If none, returns all available.</param>
        /// <returns></returns>
        private static Officer GetEligibleTicketTypeIds(int? userId, Officer officer, out IEnumerable<int> eligibleTicketTypeIds)
        {
            // Fetches every active book, from any device, before filtering below.
            var serverOfficer = GetServerOfficer_Connected(userId, officer, true);

            // for ticket books already assigned to the device
            eligibleTicketTypeIds = officer.TicketBooks.Select(x => x.TicketTypeParameterId).Distinct().ToList();
            // With no books yet, the officer is treated as eligible for every ticket type, so a
            // fresh device offers all types.
            if (!eligibleTicketTypeIds.Any())
            {
                eligibleTicketTypeIds = AllAvailableTicketTypeIds;
            }

            var ticketBooksToRemove = serverOfficer.TicketBooks.Where(x=>(x.DeviceId ?? -1) != Device.CurrentDevice.DeviceId).ToArray();
            foreach (var remove in ticketBooksToRemove)
            {
                serverOfficer.TicketBooks.Remove(remove);
            }

            return serverOfficer;
        }

        /// <summary>
        /// Gets the officer from the server.
        /// </summary>
        /// <param name="userId">The current user.</param>
        /// <param name="officer">The officer.</param>
        /// <param name="includeTicketBooksAllocatedToAnyDevice">If TRUE, returns all checked out ticket books, regardless of device. 
        /// If FALSE, ticket books checked out to other devices will not be returned.</param>
        /// <returns>officer with all checked-out ticket books</returns>
        private static Officer GetServerOfficer_Connected(int? userId, Officer officer, bool includeTicketBooksAllocatedToAnyDevice)
        {
            // download the ticket books
            Officer serverOfficerTemplate = Officer.GetTemplate(DataFrameworkObject.ClientTemplateParts);
            serverOfficerTemplate.Signature.IncludeBinaryData();
            serverOfficerTemplate.OfficerId = officer.OfficerId;
            // The first book entry in the template acts as a filter: active books only, and, with
            // IsRequired false, officers with no books are still returned.
            serverOfficerTemplate.TicketBooks[0].Active = true;
            serverOfficerTemplate.TicketBooks[0].SelectFilter.IsRequired = false;
            if (!includeTicketBooksAllocatedToAnyDevice)
            {
                serverOfficerTemplate.TicketBooks[0].Device = Device.CurrentDevice;
            }

            // Exactly one officer is expected for the id; Single throws on none or many.
            return Server.Select<Officer>(userId, serverOfficerTemplate).Single();
        }

        /// <summary>
        /// Checks to see that the officer/device has ticket books for each ticket type.  If those do not exists, checks out additional ticket books
        /// </summary>
        /// <param name="userId">The current user.  Allows an officer to check out ticket books for a NULL device.</param>
        /// <param name="officer">Must include Ticket Books</param>
        /// <param name="ticketTypeIds"></param>
        /// <param name="requestor">An instance of either Officer or Device; determines if the request is from the officer or device.</param>
        /// <returns>True if tickets were checked out</returns>
        private static bool PromptCheckOutTicketBooks_Connected(int? userId, Officer officer, IEnumerable<int> ticketTypeIds, object requestor)
        {
            // set up a flag indicating if ticket books were checked out
            var checkedOut = false;
            // if an officer has no tickets, prompt them to checkout
            if (requestor is Officer)
            {
                // Asks once for each ticket type, and each yes checks out one book. Button2 is the
                // answer treated as yes.
                foreach (int id in ticketTypeIds)
                {
                    if (MessageHandler.ShowQuestion(String.Format(CHECK_OUT_ANY_TICKETS_MESSAGE, Parameter.Lookup(id).Text), "Check Out Tickets?", QuestionType.YesNo) == QuestionResult.Button2)
                    {
                        officer.CheckoutTicketBook(userId, id);
                        checkedOut = true;
                    }
                }
            }
            // if a device has no tickets, prompt checkout
            else if (requestor is Device)
            {
                foreach (int id in ticketTypeIds)
                {
                    if (MessageHandler.ShowQuestion(String.Format(CHECK_OUT_EMPTY_TICKETS_MESSAGE, Parameter.Lookup(id).Text), "Check Out Tickets?", QuestionType.YesNo) == QuestionResult.Button2)
                    {
                        ((Device)requestor).CheckoutTicketBook(officer, userId, id);
                        checkedOut = true;
                    }
                }
            }
            else
            {
                // Only an Officer or a Device may request a checkout; anything else, such as a
                // null requestor, falls through to here.
                throw new InvalidOperationException(String.Format("Type {0} cannot request Ticket Book Checkout", requestor.GetType()));
            }
            return checkedOut;
        }
        #endregion

        #region disconnected
        private static Officer Login_Disconnected(string userName, string password)
        {
            Officer officer;
            // With disconnected login turned off in configuration, a device with no network cannot
            // be used at all.
            if (!CanLogInDisconnected)
            {
                throw new ValidationException(CANNOT_LOGIN_DISCONNECTED_MESSAGE);
            }
            else
            {
                officer = LoadLocalOfficer_Disconnected(userName, password);
            }
            return officer;
        }

        private static Officer LoadLocalOfficer_Disconnected(string userName, string password)
        {
            Officer officer;
            Officer template = Officer.GetTemplate(DataFrameworkObject.ClientTemplateParts);
            template.UserName = userName;
            // Matches against local data with the plain-text password set on the template; the
            // server is not involved.
            template.PlainTextPassword = password;
            template.Active = true;
            // SingleOrDefault throws if more than one active local officer matches.
            officer = DataAccessLocal.Select<Officer>(null, template).SingleOrDefault();
            if (officer == null)
            {
                throw _InvalidLoginException;
            }            
            // A cached officer whose ticket numbers are used up cannot sign in offline, because
            // new books can be checked out only while connected.
            if (!officer.TicketBooks.Any(x => x.TicketNumbersRemaining > 0))
            {
                throw new ValidationException(MUST_CHECKOUT_TICKET_BOOKS_MESSAGE);
            }
            return officer;
        }
        #endregion                
    }
}
