/*
 * Runs the sign-in screen: it builds the username/password form, adds the optional server-instance
 * buttons, and logs the user in either by validating the typed fields or by using a bearer token
 * from deep-link and single-sign-on flows. HandleIntent reads each incoming intent. It either
 * stores branch-link values or restores an OpenID AuthState. OnResume then runs the version check
 * once, dispatches any pending branch-link action and, when needed, opens server-instance
 * selection. Network calls run on the thread pool and come back through RunOnUiThread, and most
 * paths end in OnLoginClicked, OnLoginComplete and NavigateToHome. The _branchLink fields are
 * state shared between intent parsing, the handlers, login and navigation, and several are cleared
 * after one use.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Com.Crashlytics.Android;
using IO.Fabric.Sdk.Android;
using Mobile.Android.CutomUI;
using Mobile.Android.UIUtilities;
using Mobile.BLL.Common.BusinessObjects;
using Mobile.DOL.Common;
using Mobile.SAL.Common;
using Mobile.SAL.Common.DataTransferObjects.Request;
using Mobile.SAL.Common.DataTransferObjects.Response;
using Mobile.Util.Common;
using Mobile.Util.Common.Analytics;
using Mobile.Util.Common.Localization;
using Mobile.Util.Common.Logging;
using Mobile.Util.Common.Validation;
using Newtonsoft.Json;
using OpenId.AppAuth;
using Fabric = IO.Fabric.Sdk.Android.Fabric;

namespace Mobile.Android
{
    /// <summary>
    /// The explicit Name sets the Java class name the activity is registered under, instead of a
    /// generated one.
    /// </summary>
    [Activity(Name = "dorvora.LoginActivity")]
    public class LoginActivity : AppCompatActivity
    {
        /// <summary>
        /// Request codes that OnActivityResult compares against to tell which launched activity is
        /// returning, so each value must stay distinct.
        /// </summary>
        private readonly int CHANGE_PASSWORD_REQUEST_CODE = 100;
        private readonly int SETTINGS_REQUEST_CODE = 200;
        private readonly int SPLASH_SCREEN_SELECT_INSTANCE = 300;
        CheckBox _chkRememberUserName;
        /// <summary>
        /// Read once in OnCreate. When true, a successful login finishes this activity with
        /// Result.Ok and returns to the caller instead of opening the home screen.
        /// </summary>
        bool _loginForNotification;
        /// <summary>
        /// Makes CheckVersionInfo run at most once per instance. It is set before the check starts,
        /// not when it completes, and OnActivityResult also sets it before Recreate.
        /// </summary>
        bool _checkedVersion;
        /// <summary>
        /// Action name from a deep-link intent. A non-null value means HandleBranchLinkIfNecessary
        /// has work to do on the next OnResume, and that method resets it to null after
        /// dispatching.
        /// </summary>
        string _branchLinkAction;
        /// <summary>
        /// Intent extra key chosen by the sdk* handlers. It is passed to UIHelper.NavigateToHome
        /// after a successful login and then cleared, so it applies to one navigation only.
        /// </summary>
        string _branchLinkFlagName;
        /// <summary>
        /// The fields below are copied from the deep-link intent by HandleIntent, and each is read
        /// by the handler for the matching action.
        /// </summary>
        string _branchLinkResetPasswordToken;
        string _branchLinkResetPasswordEncryptedUserId;
        string _branchLinkRegisterInviteToken;
        string _branchLinkConnectParticipantToken;
        string _branchLinkJoinScheduledVisitIdEncrypted;
        string _branchLinkJoinScheduledVisitContactId;
        /// <summary>
        /// Also set in OnCreate from the SCHEDULED_VISIT_TOKEN extra. Whatever value it holds is
        /// sent with every LogIn call in OnLoginClicked.
        /// </summary>
        string _branchLinkJoinScheduledVisitToken;
        /// <summary>
        /// When true, the viewscheduledvisit action is skipped entirely in
        /// HandleBranchLinkIfNecessary.
        /// </summary>
        bool _fromScheduledVisitLandingPage;
        string _branchLinkThirdPartySsoEpicLaunchToken;
        string _branchLinkThirdPartySsoEpicFhirBaseUrl;
        string _branchLinkDirectLoginSsoEpicAuthorizationCode;
        /// <summary>
        /// Server URL carried by a deep link. It is consumed once, either in
        /// HandleBranchLinkIfNecessary or after the instance picker returns, and then set to null.
        /// </summary>
        string _branchLinkServerUrl;
        /// <summary>
        /// Set by HandleBranchLinkError. If it is set by the time OnResume checks it, OnResume does
        /// not open instance selection, because the error dialog's OK button does that. OnResume
        /// then resets it.
        /// </summary>
        bool _branchLinkModalError;
        /// <summary>
        /// Container to which the server-instance button, the identity-provider divider and one
        /// button per identity provider are appended at runtime.
        /// </summary>
        LinearLayout _loginButtonLayout;

        /// <summary>
        /// Used by MakeAuthRequest and PerformTokenRequest for the OpenID Connect flow. It is
        /// created in OnCreate and disposed in OnDestroy.
        /// </summary>
        AuthorizationService authService;
        /// <summary>
        /// OpenID state restored from the redirect intent. The authorization response and then the
        /// token response are folded into it, and its AccessToken becomes the bearer token.
        /// </summary>
        AuthState _authState;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try
            {
                Logger.Instance.Info("Login activity launched");
                Logger.Instance.Info("Display density: {0}", this.Resources.DisplayMetrics);
                // Registers the Crashlytics kit with Fabric. Debuggable(true) is set on every
                // build, not only on debug builds.
                Fabric.With(new Fabric.Builder(this)
                                .Kits(new Crashlytics())
                                .Debuggable(true)
                                .Build());

                // Must exist before any OpenID request, because MakeAuthRequest and
                // PerformTokenRequest call it directly without a null check.
                authService = new AuthorizationService(this);

                SetContentView(Resource.Layout.Login);

                ServiceConfiguration.UpdateTestServerUrl("");
                // Read only here and not in HandleIntent, so an intent delivered later through
                // OnNewIntent does not change this flag.
                _loginForNotification = Intent.GetBooleanExtra(ApplicationSession.EXTRA_LOGIN_FOR_NOTICATION, false);
#pragma warning disable CS0618 // Type or member is obsolete
                // A branch-link intent can later overwrite this with the EXTRA_VISIT_TOKEN extra
                // in HandleIntent.
                _branchLinkJoinScheduledVisitToken = Intent.GetStringExtra(ApplicationSession.SCHEDULED_VISIT_TOKEN);
#pragma warning restore CS0618 // Type or member is obsolete

                _loginButtonLayout = FindViewById<LinearLayout>(Resource.Id.loginButtonLayout);

                Button btnLogin = FindViewById<Button>(Resource.Id.loginButton);
                // Typed-credential login: false, false means the fields are validated and the
                // login is treated as non-SSO.
                btnLogin.Click += async (object sender, EventArgs e) =>
                {
                    UIHelper.HideSoftKeyboard(this);
                    await OnLoginClicked(false, false);
                };

                TextView resetLoginButton = FindViewById<TextView>(Resource.Id.resetLogin);
                resetLoginButton.Click += OnResetLoginClicked;
                resetLoginButton.PaintFlags |= PaintFlags.UnderlineText;

                Button btnRegister = FindViewById<Button>(Resource.Id.registerButton);
                btnRegister.Click += (object sender, EventArgs e) =>
                {
                    UIHelper.HideSoftKeyboard(this);
                    OnRegisterClicked();
                };

                _chkRememberUserName = FindViewById<CheckBox>(Resource.Id.chkRememberUserName);
                // Saves the preference as soon as the box is toggled, not at login time. A failure
                // is only logged, and the box keeps its new state on screen.
                _chkRememberUserName.CheckedChange += (object sender, CompoundButton.CheckedChangeEventArgs e) =>
                {
                    try
                    {
                        var userPreferences = new UserPreferences();
                        userPreferences.SetRememberUserName(_chkRememberUserName.Checked);
                    }
                    catch(Exception ex)
                    {
                        Logger.Instance.Error(ex, "Remember username failed");
                    }
                };

                ImageView imgHelp = FindViewById<ImageView>(Resource.Id.cmdHelp);
                imgHelp.Click += (a, b) => { UIHelper.ShowHelpWebViewActivity(this); };

                ImageView imgSettings = FindViewById<ImageView>(Resource.Id.cmdSettings);
                // The settings icon is always hidden, and no click handler is attached to it here.
                imgSettings.Visibility = ViewStates.Gone;

                // In splash-screen mode two extra links are inflated. One reopens instance
                // selection even when a server is already chosen; the other opens the information
                // page for the current instance.
                if (ZenraTiaApplication.splashScreenEnabled)
                {
                    LayoutInflater inflater = this.GetSystemService(Context.LayoutInflaterService) as LayoutInflater;
                    Button btnServerInstance = (Button)inflater.Inflate(Resource.Layout.LoginButtonServerInstance, _loginButtonLayout, false);
                    btnServerInstance.PaintFlags |= PaintFlags.UnderlineText;
                    btnServerInstance.Click += (a, b) =>
                    {
                        // true forces the picker to open even when a server URL is already stored.
                        HandleServerInstanceSelectionIfNecessary(true);
                    };
                    _loginButtonLayout.AddView(btnServerInstance);

                    RelativeLayout topLayout = FindViewById<RelativeLayout>(Resource.Id.loginTopLayout);
                    Button btnMoreInfo = (Button)inflater.Inflate(Resource.Layout.LoginButtonSplashScreenMoreInfo, topLayout, false);
                    btnMoreInfo.PaintFlags |= PaintFlags.UnderlineText;
                    btnMoreInfo.Click += (a, b) =>
                    {
                        LaunchMoreInfo();
                    };
                    topLayout.AddView(btnMoreInfo);
                }

                // Setting Checked inside this call fires the CheckedChange handler registered
                // above, which writes the same value back to the preferences.
                LoadSaveUserNameIfPrefered();

                SetupTextFields();

                // Runs last, once every view it may touch exists. OnNewIntent calls the same
                // method for intents delivered later.
                HandleIntent();
            }
            catch(Exception ex)
            {
                // Any setup failure sends the user to the error page instead of leaving a
                // half-built form. This activity itself is not finished.
                Logger.Instance.Error(ex, "Failed to load login page");
                base.StartActivity(typeof(ErrorPageActivity));
            }
        }

        protected override void OnStart()
        {
            base.OnStart();
            // Deletes the PDFs handled by FileUtil each time the screen becomes visible, and again
            // in OnDestroy.
            FileUtil.DeleteDorvoraPDFs(this);
        }

        protected override void OnStop()
        {
            base.OnStop();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            FileUtil.DeleteDorvoraPDFs(this);
            // Releases the OpenID service created in OnCreate. The null check covers the case
            // where OnCreate failed before creating it.
            if (authService != null)
                authService.Dispose();
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Finally resort to checking the version
            if (!_checkedVersion)
            {
                // Without the splash screen the check runs at once. With it, the check waits until
                // a server URL is stored, so a first launch with no instance chosen defers it to a
                // later resume.
                if (!ZenraTiaApplication.splashScreenEnabled || (ZenraTiaApplication.splashScreenEnabled && !string.IsNullOrEmpty(ServiceConfiguration.GetSplashScreenServerUrl())))
                {
                    // Check for new version only one time
                    _checkedVersion = true;
                    CheckVersionInfo();
                }
            }
            
            if (ZenraTiaApplication.splashScreenEnabled)
            {
                // Clear out the invited participant server url as only want to use once
                ServiceConfiguration.SplashScreenInvitedParticipantServerUrl = null;
            }

            // Dispatches any pending deep-link action first. Instance selection then runs only if
            // no branch-link error dialog is open, since that dialog's OK button runs selection
            // itself. The flag is reset so the next resume behaves normally.
            RunOnUiThread(async () =>
            {
                await HandleBranchLinkIfNecessary();
                if (!_branchLinkModalError)
                {
                    HandleServerInstanceSelectionIfNecessary(false);
                }
                else
                {
                    _branchLinkModalError = false;
                }
            });

            // Stops any timers HelperUtilities.ActivityManager holds for this activity, on every
            // resume.
            HelperUtilities.ActivityManager.Instance.StopAllTimers(this);
        }

        /// <summary>
        /// Asks the backend whether a newer app version exists. On the UI thread it then shows the
        /// upgrade prompt and adds one login button per identity provider listed in User.Instance.
        /// </summary>
        private void CheckVersionInfo()
        {
            var progress = new ProgressView(this,
                Localize.AlertTitleCheckVersionInfo.t(this),
                Localize.TextPleaseWait.t(this));

            // The network call runs on a pool thread, and everything that touches views is posted
            // back with RunOnUiThread.
            ThreadPool.QueueUserWorkItem(async a =>
            {
                var newVersionAvailable = await new UserAccount().IsNewAppVersionAvailable(AppInfo.GetAppVersion());

                RunOnUiThread(() =>
                {
                    progress.Stop();
                    Logger.Instance.Info("newVersionAvailable = " + newVersionAvailable.ToString());
                    // Analytics is initialized here with the id read from User.Instance, after the
                    // version call has returned.
                    GoogleAnalyticsManager.Instance.Initialize(User.Instance.GoogleAnalyticsId, ApplicationContext);

                    if (newVersionAvailable)
                    {
                        Version currentAppVersion = Version.Parse(AppInfo.GetAppVersion());
                        // check if current version is less than minimum supported version
                        var forceUpgradeRequired = currentAppVersion.CompareTo(User.Instance.MinimumSupportedVersion) == -1;
                        var title = GetString(Resource.String.alert_dlg_title_upgradeRequired);
                        var message = (forceUpgradeRequired) ? string.Format(GetString(Resource.String.alert_dlg_msg_mandatory_upgrade_available), User.Instance.AvailableAppVersion, User.Instance.MinimumSupportedVersion) : 
                            string.Format(GetString(Resource.String.alert_dlg_msg_upgrade_available), User.Instance.AvailableAppVersion);
                        var alert = new Alert(this, title, message);
                        alert.SetPositiveButton(GetString(Resource.String.screen_inactivity_logout_ok_response), () =>
                        {
                            OnUpgradeAppVersion(forceUpgradeRequired);
                        });
                        // A forced-upgrade dialog gets no Cancel button. Its only button leads to
                        // OnUpgradeAppVersion, which finishes this activity.
                        if (!forceUpgradeRequired)
                        {
                            alert.SetNegativeButton(GetString(Resource.String.text_cancel), (EventHandler<DialogClickEventArgs>)null);
                        }
                        alert.Show();
                    }

                    // Each identity provider gets a button placed after a single divider. Only the
                    // types "epic" and "openidc" get a click handler; a button of any other type
                    // is added without one.
                    if (User.Instance.IdpList != null && User.Instance.IdpList.Count > 0)
                    {
                        LayoutInflater inflater = GetSystemService(Context.LayoutInflaterService) as LayoutInflater;
                        View dividerView = inflater.Inflate(Resource.Layout.LoginButtonDivider, _loginButtonLayout, false);
                        _loginButtonLayout.AddView(dividerView);

                        foreach (IdentityProvider idp in User.Instance.IdpList)
                        {
                            Button btnIdp = inflater.Inflate(Resource.Layout.LoginButtonThirdPartySSO, _loginButtonLayout, false) as Button;
                            btnIdp.Text = idp.ButtonName;

                            switch (idp.Type)
                            {
                                case "epic":
                                    // foreach gives every iteration its own idp variable, so each
                                    // lambda launches the provider it was built for.
                                    btnIdp.Click += (s, b) =>
                                    {
                                        EpicLogin(idp);
                                    };
                                    break;
                                case "openidc":
                                    btnIdp.Click += (t, b) =>
                                    {
                                        OpenIdConnect(idp);
                                    };
                                    break;
                            }

                            _loginButtonLayout.AddView(btnIdp);
                        }
                    }
                });
            });
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            Logger.Instance.Debug("LoginActivity-OnActivityResult: {0} - {1}", requestCode, resultCode);

            // Only a successful password change continues to the home screen. Any other result
            // leaves the user on the login form.
            if (requestCode == CHANGE_PASSWORD_REQUEST_CODE)
            {
                if (resultCode == Result.Ok)
                {
                    NavigateToHome();
                }
            }
            else if (requestCode == SPLASH_SCREEN_SELECT_INSTANCE)
            {
                // A deep-link server URL is adopted only when the picker left none stored, and
                // never for connectparticipant, which uses the invited-participant URL instead.
                // The value is cleared once it is used.
                if (!string.IsNullOrEmpty(_branchLinkServerUrl) && _branchLinkAction != "connectparticipant" && string.IsNullOrEmpty(ServiceConfiguration.GetSplashScreenServerUrl()))
                {
                    ServiceConfiguration.UpdateSplashScreenServerUrl(_branchLinkServerUrl);
                    _branchLinkServerUrl = null;
                }

                // When the picker returns Result.FirstUser and still no server is stored, this
                // activity finishes. Result.Ok with a server stored rebuilds the screen through
                // Recreate, with _checkedVersion set first.
                if (string.IsNullOrEmpty(ServiceConfiguration.GetSplashScreenServerUrl()))
                {
                    if (resultCode == Result.FirstUser)
                    {
                        Finish();
                    }
                }
                else if (resultCode == Result.Ok)
                {
                    _checkedVersion = true;
                    Recreate();
                }
            }
        }

        protected override void OnNewIntent(Intent intent)
        {
            Logger.Instance.Debug("LoginActivity::OnNewIntent");

            base.OnNewIntent(intent);
            // Replaces Intent so HandleIntent and any later reads see the new extras.
            // MakeAuthRequest's SingleTop | ClearTop return intent is one way this method is
            // reached.
            this.Intent = intent;
            HandleIntent();
        }

        /// <summary>
        /// Either records branch-link values for OnResume to act on, or, when there is no action,
        /// tries to resume an OpenID flow. A branch link returns early, so the timeout alert below
        /// is not shown for it.
        /// </summary>
        private void HandleIntent()
        {
            // Branch Link
            _branchLinkAction = Intent.GetStringExtra(ApplicationSession.EXTRA_BRANCH_LINK_ACTION);
            // Removing the action makes a later HandleIntent on this same Intent object find no
            // action, so the same link is not dispatched twice.
            Intent.RemoveExtra(ApplicationSession.EXTRA_BRANCH_LINK_ACTION);
            if (_branchLinkAction != null)
            {
                _branchLinkResetPasswordToken = Intent.GetStringExtra(ApplicationSession.EXTRA_PASSWORD_RESET_TOKEN);
                _branchLinkResetPasswordEncryptedUserId = Intent.GetStringExtra(ApplicationSession.EXTRA_PATIENT_ID_ENCRYPTED);
                _branchLinkRegisterInviteToken = Intent.GetStringExtra(ApplicationSession.EXTRA_REGISTRATION_INVITE_TOKEN);
                _branchLinkConnectParticipantToken = Intent.GetStringExtra(ApplicationSession.EXTRA_PARTICIPANT_TOKEN);
                _branchLinkJoinScheduledVisitIdEncrypted = Intent.GetStringExtra(ApplicationSession.EXTRA_PATIENT_VISIT_ID_ENCRYPTED);
                _branchLinkJoinScheduledVisitContactId = Intent.GetStringExtra(ApplicationSession.EXTRA_CONTACT_ID);
                _branchLinkJoinScheduledVisitToken = Intent.GetStringExtra(ApplicationSession.EXTRA_VISIT_TOKEN);
                _fromScheduledVisitLandingPage = Intent.GetBooleanExtra(ApplicationSession.EXTRA_FROM_SCHEDULED_VISIT_LANDING_PAGE, false);
                _branchLinkThirdPartySsoEpicLaunchToken = Intent.GetStringExtra(ApplicationSession.EXTRA_EPIC_LAUNCH_TOKEN);
                _branchLinkThirdPartySsoEpicFhirBaseUrl = Intent.GetStringExtra(ApplicationSession.EXTRA_EPIC_FHIR_BASE_URL);
                _branchLinkDirectLoginSsoEpicAuthorizationCode = Intent.GetStringExtra(ApplicationSession.EXTRA_EPIC_AUTHORIZATION_CODE);
                _branchLinkServerUrl = Intent.GetStringExtra(ApplicationSession.EXTRA_BRANCH_LINK_SERVER_URL);
                return;
            }
            // Auth State
            else
            {
                // Non-null only for an intent carrying the serialized state that MakeAuthRequest
                // attached. Malformed state is logged and treated as absent.
                _authState = GetAuthStateFromIntent(Intent);

                if (_authState != null)
                {
                    AuthorizationResponse response = AuthorizationResponse.FromIntent(Intent);
                    var ex = AuthorizationException.FromIntent(Intent);
                    // Both the response and any exception are folded into the state before
                    // deciding what to do next.
                    _authState.Update(response, ex);

                    if (response != null)
                    {
                        Logger.Instance.Debug("OpenID: Received AuthorizationResponse.");
                        // The authorization code in the response is exchanged for tokens. The
                        // token result continues in ReceivedTokenResponse.
                        PerformTokenRequest(response.CreateTokenExchangeRequest());
                    }
                    else
                    {
                        Logger.Instance.Debug("OpenID: Authorization failed: " + ex);
                    }
                }
            }
            

            // KP-1175: Show the logout screen if it came from the timeout
            if (Intent.GetBooleanExtra(ApplicationSession.EXTRA_INACTIVITY_SHOW_LOGOUT, false))
            {
                var alert = new Alert(this,
                    Localize.TitleLogoutDueToTimeout.t(this),
                    Localize.TextLogoutDueToTimeout.t(this));
                alert.SetPositiveButton(base.GetString(Resource.String.screen_inactivity_logout_ok_response));
                alert.Show();
            }
        }

        /// <summary>
        /// In splash-screen mode this opens the instance picker when forced, or when neither a
        /// chosen URL nor an invited-participant URL exists. On a fresh install both are empty, so
        /// the picker opens. After a connectparticipant link sets only the invited URL, it does
        /// not.
        /// </summary>
        private void HandleServerInstanceSelectionIfNecessary(bool ignorePreviousSelection)
        {
            // Splash Screen
            if (ZenraTiaApplication.splashScreenEnabled)
            {
                var splashScreenServerUrl = ServiceConfiguration.GetSplashScreenServerUrl();
                var splashScreenInvitedParticipantServerUrl = ServiceConfiguration.SplashScreenInvitedParticipantServerUrl;
                if (ignorePreviousSelection || (string.IsNullOrEmpty(splashScreenServerUrl) && string.IsNullOrEmpty(splashScreenInvitedParticipantServerUrl)))
                {
                    StartActivityForResult(new Intent(this.ApplicationContext, typeof(ServerInstanceSelectActivity)), SPLASH_SCREEN_SELECT_INSTANCE);
                }
                else
                {
                    Logger.Instance.Debug($"Splash Screen Server Instance is set to {(string.IsNullOrEmpty(splashScreenServerUrl) ? splashScreenInvitedParticipantServerUrl : splashScreenServerUrl)}");
                }
            }
        }

        /// <summary>
        /// Matches by position: the index of the current server URL in the instance-values array
        /// selects the entry at the same index in the more-info array. For example, a URL at index
        /// 2 opens more-info entry 2, so the two arrays must keep the same order. With no match
        /// nothing opens, and any exception is logged as a warning.
        /// </summary>
        private void LaunchMoreInfo()
        {
            try
            {
                var serverInstanceMoreInfoUrls = this.Resources.GetStringArray(Resource.Array.select_app_instance_more_info_urls);
                var serverInstanceUrls = this.Resources.GetStringArray(Resource.Array.select_app_instance_values);
                var splashScreenUrl = ServiceConfiguration.GetSplashScreenServerUrl();
                string moreInfoUrl = null;
                for (int i = 0; i < serverInstanceUrls.Length; i++)
                {
                    if (serverInstanceUrls[i] == splashScreenUrl)
                    {
                        moreInfoUrl = serverInstanceMoreInfoUrls[i];
                        break;
                    }
                }

                if (!string.IsNullOrEmpty(moreInfoUrl))
                {
                    Intent moreInfoIntent = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(moreInfoUrl));
                    this.StartActivity(moreInfoIntent);
                }
            }
            catch
            {
                Logger.Instance.Warn("No more info url found for current splash screen url");
            }
        }

        private async Task HandleBranchLinkIfNecessary()
        {
            // branch.io
            if (_branchLinkAction != null)
            {
                // connectparticipant stores the URL only as the invited-participant server and
                // leaves the chosen instance untouched. Other actions adopt the URL when no
                // instance is chosen. A different stored instance triggers a mismatch alert and is
                // kept. The URL is cleared in each of these cases.
                if (ZenraTiaApplication.splashScreenEnabled && !string.IsNullOrEmpty(_branchLinkServerUrl))
                {
                    if (_branchLinkAction == "connectparticipant")
                    {
                        ServiceConfiguration.SplashScreenInvitedParticipantServerUrl = _branchLinkServerUrl;
                    }
                    else if (string.IsNullOrEmpty(ServiceConfiguration.GetSplashScreenServerUrl()))
                    {
                        ServiceConfiguration.UpdateSplashScreenServerUrl(_branchLinkServerUrl);
                        Logger.Instance.Debug($"LoginActivity::HandleBranchLinkIfNecessary - Setting server instance to {_branchLinkServerUrl}");
                    }
                    else if (ServiceConfiguration.GetSplashScreenServerUrl() != _branchLinkServerUrl)
                    {
                        RunOnUiThread(() =>
                        {
                            MessageAlert.ShowAlertOk(this,
                                Localize.AlertTitleBranchLinkMismatch.t(this),
                                Localize.ErrorBranchLinkMismatch.t(this)
                            );
                        });
                    }

                    _branchLinkServerUrl = null;
                }

                // Only connectparticipant is awaited here. The other handlers return once they
                // have started their work or shown their toast.
                switch (_branchLinkAction)
                {
                    case "resetpassword":
                        HandleBranchLinkResetPassword();
                        break;
                    case "registerinvite":
                        HandleBranchLinkRegisterInvite();
                        break;
                    case "connectparticipant":
                        await HandleBranchLinkConnectParticipant();
                        break;
                    case "viewscheduledvisit":

                        // A visit already opened from the landing page is not processed again.
                        if (_fromScheduledVisitLandingPage)
                        {
                            break;
                        }

                        HandleBranchLinkViewScheduledVisit();
                        break;
                    case "epicehrlaunch":
                        HandleBranchLinkThirdPartySsoEpic();
                        break;
                    case "epicdirectlaunch":
                        HandleBranchLinkDirectLoginSsoEpic();
                        break;
                    case "sdkmessagecenter":
                        HandleBranchLinkSdkMessageCenter();
                        break;
                    case "sdkconnectconsult":
                        HandleBranchLinkSdkConnectConsult();
                        break;
                    case "sdklogin":
                        HandleBranchLinkSdkRequestConsult();
                        break;
                    // A plain login link needs no extra work beyond the server-URL handling above.
                    case "login":
                        break;
                }

                // Cleared so the action runs only once, even though OnResume runs again later.
                _branchLinkAction = null;
            }
        }

        /// <summary>
        /// Sets the flag that stops OnResume from opening instance selection. It then shows either
        /// the given text or the server's messages, and the OK button runs selection. Both branches
        /// post to the UI thread because callers can be on pool threads.
        /// </summary>
        private void HandleBranchLinkError(string title, string errorString, List<ResponseMessage> errorMessages)
        {
            _branchLinkModalError = true;

            if (errorString != null)
            {
                RunOnUiThread(() =>
                {
                    MessageAlert.ShowAlertOk(this, title, errorString, () =>
                        {
                            HandleServerInstanceSelectionIfNecessary(false);
                        }
                    );
                });
            }
            else
            {
                RunOnUiThread(() =>
                {
                    MessageAlert.ShowAlertOKForErrorCode(this, title, errorMessages, () =>
                        {
                            HandleServerInstanceSelectionIfNecessary(false);
                        }
                    );
                });
            }
        }

        /// <summary>
        /// Looks up reset details for the deep-link token and encrypted user id, then opens
        /// ForgotPasswordActivity with the returned id, token and any security questions.
        /// </summary>
        private void HandleBranchLinkResetPassword()
        {
            Logger.Instance.Debug("HandleBranchLinkResetPassword");

            var progress = new ProgressView(this,
                Localize.TextPleaseWait.t(this),
                Localize.TextPleaseWait.t(this));

            ThreadPool.QueueUserWorkItem(async a =>
            {
                var response = await UserAccount.ResetPasswordInfo(_branchLinkResetPasswordToken, _branchLinkResetPasswordEncryptedUserId);

                try
                {
                    RunOnUiThread(() =>
                    {
                        progress.Stop();
                    });

                    // A successful response can still be rejected by Validate, which returns an
                    // error string (built with the support phone number) or null when the details
                    // are usable.
                    if (response.Successful)
                    {
                        var responseError = response.Validate(User.Instance.GetSupportPhoneNumber());
                        if (responseError == null)
                        {
                            var intent = new Intent(this, typeof(ForgotPasswordActivity));
                            intent.PutExtra(ApplicationSession.EXTRA_PATIENT_ID_ENCRYPTED, response.EncryptedUserId);
                            intent.PutExtra(ApplicationSession.EXTRA_PASSWORD_RESET_TOKEN, response.PasswordResetToken);
                            // Security questions are serialized to JSON and attached only when the
                            // response has them.
                            if (response.SecurityQuestions != null)
                                intent.PutExtra(ApplicationSession.EXTRA_SECURITY_QUESTION_LIST, JsonConvert.SerializeObject(response.SecurityQuestions));
                            StartActivity(intent);
                        }
                        else
                        {
                            HandleBranchLinkError(GetString(Resource.String.error_dialog_validate_password_reset_title), responseError, null);
                        }
                    }
                    else
                    {
                        HandleBranchLinkError(GetString(Resource.String.error_dialog_validate_password_reset_title), null, response.Messages);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Instance.Error(ex, "Unable to reset password via branch link.");
                    RunOnUiThread(() =>
                    {
                        progress.Stop();
                    });
                }
            });
        }

        /// <summary>
        /// Fetches the registration tied to an invite token and opens
        /// CreateAccountUserLoginActivity with it as JSON, passing the same invite token along.
        /// </summary>
        private void HandleBranchLinkRegisterInvite()
        {
            var progress = new ProgressView(this,
                Localize.TextPleaseWait.t(this),
                Localize.TextPleaseWait.t(this));

            ThreadPool.QueueUserWorkItem(async a =>
            {
                var response = await UserAccount.RegisterNewUserInfo(_branchLinkRegisterInviteToken);

                try
                {
                    RunOnUiThread(() =>
                    {
                        progress.Stop();
                    });
                    if (response.Successful)
                    {
                        var registration = UserAccount.GetRegistration(response);
                        var intent = new Intent(this, typeof(CreateAccountUserLoginActivity));
                        intent.PutExtra(ApplicationSession.EXTRA_REGISTRATION, JsonConvert.SerializeObject(registration));
                        intent.PutExtra(ApplicationSession.EXTRA_REGISTRATION_INVITE_TOKEN, _branchLinkRegisterInviteToken);
                        intent.PutExtra(ApplicationSession.EXTRA_FROM_SCHEDULED_VISIT_LANDING_PAGE, false);
                        StartActivity(intent);

                    }
                    else
                    {
                        HandleBranchLinkError(GetString(Resource.String.error_dialog_validate_password_reset_title), null, response.Messages);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Instance.Error(ex, "Unable to register new user via branch link.");
                    RunOnUiThread(() =>
                    {
                        progress.Stop();
                    });
                }
            });
        }

        /// <summary>
        /// Runs on the calling thread and awaits the token check. The same Visit object that
        /// validated the token is then handed to UIHelper.StartParticipantEvisit.
        /// </summary>
        private async Task HandleBranchLinkConnectParticipant()
        {
            var progress = new ProgressView(this,
                Localize.TextLoadingVisit.t(this),
                Localize.TextPleaseWait.t(this));

            Visit participantVisit = new Visit();
            ValidateParticipantTokenResponse response = await participantVisit.ValidateVisitParticipantToken(_branchLinkConnectParticipantToken);

            progress.Stop();
            if (response.Successful)
            {
                UIHelper.StartParticipantEvisit(participantVisit);
            }
            else
            {
                if (ZenraTiaApplication.splashScreenEnabled)
                {
                    // Clear the invited participant server url if connect participant fails
                    ServiceConfiguration.SplashScreenInvitedParticipantServerUrl = null;
                }

                // The OK button on this error reruns instance selection. Because the invited URL
                // was just cleared, selection can open the picker if no instance is chosen.
                HandleBranchLinkError(GetString(Resource.String.error_dialog_validate_participant_token_title), null, response.Messages);
            }
        }

        /// <summary>
        /// With no visit token, this only asks the user to log in. Otherwise it validates the
        /// token: an existing user is told to log in, and a new user is sent to
        /// ScheduledVisitLandingActivity.
        /// </summary>
        private void HandleBranchLinkViewScheduledVisit()
        {
            if (_branchLinkJoinScheduledVisitToken == null)
            {
                RunOnUiThread(() =>
                {
                    Toast.MakeText(this, Localize.TextLoginToConnectToVisit.t(this), ToastLength.Long).Show();
                });
                return;
            }

            var progress = new ProgressView(this,
                Localize.TextLoadingVisit.t(this),
                Localize.TextPleaseWait.t(this));

            ThreadPool.QueueUserWorkItem(async a =>
            {
                var response = await new Visit().ValidateScheduledVisitToken(_branchLinkJoinScheduledVisitIdEncrypted, _branchLinkJoinScheduledVisitToken);

                RunOnUiThread(() =>
                {
                    progress.Stop();
                });

                if (response.Successful)
                {
                    // Here the id and token fields are kept, so the manual login that follows
                    // sends the token and NavigateToHome receives the visit id.
                    if (response.UserExists)
                    {
                        Logger.Instance.Debug("User has an account but not logged in, tell them to login.");
                        RunOnUiThread(() =>
                        {
                            Toast.MakeText(this, Localize.TextLoginToConnectToVisit.t(this), ToastLength.Long).Show();
                        });
                    }
                    else
                    {
                        Logger.Instance.Debug("User is not registered, go to the login screen and proceed to register.");
                        var intent = new Intent(this, typeof(ScheduledVisitLandingActivity));
                        var registration = new Registration()
                        {
                            ScheduledVisitId = _branchLinkJoinScheduledVisitIdEncrypted,
                            ScheduledVisitToken = _branchLinkJoinScheduledVisitToken
                        };
                        var hasRequestingPersonId = response.HasRequestingPersonId;
                        intent.PutExtra(ApplicationSession.EXTRA_REGISTRATION, JsonConvert.SerializeObject(registration));
                        intent.PutExtra(ApplicationSession.EXTRA_HAS_REQUESTING_PERSON_ID, hasRequestingPersonId);
                        // Cleared before leaving, so a later login neither sends this token nor
                        // passes the visit id to the home screen.
                        _branchLinkJoinScheduledVisitIdEncrypted = null;
                        _branchLinkJoinScheduledVisitToken = null;
                        StartActivity(intent);
                    }
                }
                else
                {
                    HandleBranchLinkError(GetString(Resource.String.error_dialog_validate_password_reset_title), null, response.Messages);
                }
            });
        }

        /// <summary>
        /// Exchanges the deep-link FHIR base URL and launch token for a bearer token. On success it
        /// logs in with that token as an SSO login, which skips field validation.
        /// </summary>
        private void HandleBranchLinkThirdPartySsoEpic()
        {
            ProgressView progress = new ProgressView(this,
                Localize.AlertTitleValidateUserAuthorization.t(this),
                Localize.TextPleaseWait.t(this));

            ThreadPool.QueueUserWorkItem(async a =>
            {
                BearerTokenResponse response = await new UserAccount().EpicThirdPartyLogIn(_branchLinkThirdPartySsoEpicFhirBaseUrl, _branchLinkThirdPartySsoEpicLaunchToken);

                RunOnUiThread(async () =>
                {
                    progress.Stop();
                    if (response.Successful)
                    {
                        // OnLoginClicked depends on this token being set before it is called with
                        // useBearerToken true.
                        ServiceConfiguration.BearerAuthToken = response.AccessToken;
                        await OnLoginClicked(true, true);
                    }
                    else
                    {
                        HandleBranchLinkError(Localize.AlertTitleLoginFailed.t(this), null, response.Messages);
                    }
                });
            });
        }

        /// <summary>
        /// Uses the identity provider of type "epic" from User.Instance and the authorization code
        /// from the deep link to get a bearer token, then follows the same SSO login path.
        /// </summary>
        private void HandleBranchLinkDirectLoginSsoEpic()
        {
            IdentityProvider idp = User.Instance.GetIdentityProvider("epic");

            ProgressView progress = new ProgressView(this,
                Localize.AlertTitleValidateUserAuthorization.t(this),
                Localize.TextPleaseWait.t(this));

            ThreadPool.QueueUserWorkItem(async a =>
            {
                BearerTokenResponse response = await new UserAccount().EpicDirectLogIn(idp, _branchLinkDirectLoginSsoEpicAuthorizationCode);

                RunOnUiThread(async () =>
                {
                    progress.Stop();
                    if (response.Successful)
                    {
                        ServiceConfiguration.BearerAuthToken = response.AccessToken;
                        await OnLoginClicked(true, true);
                    }
                    else
                    {
                        HandleBranchLinkError(Localize.AlertTitleLoginFailed.t(this), null, response.Messages);
                    }
                });
            });
        }

        /// <summary>
        /// The three sdk* handlers only record a flag and show a toast. The flag takes effect after
        /// a successful login, when NavigateToHome passes it on.
        /// </summary>
        private void HandleBranchLinkSdkMessageCenter()
        {
            _branchLinkFlagName = ApplicationSession.EXTRA_SDK_MESSAGE_CENTER;
            Toast.MakeText(this, Localize.TextPleaseLoginToViewMsgs.t(this), ToastLength.Long).Show();
        }

        private void HandleBranchLinkSdkConnectConsult()
        {
            _branchLinkFlagName = ApplicationSession.EXTRA_SDK_CONNECT_CONSULT;
            Toast.MakeText(this, Localize.TextLoginToConnectToVisit.t(this), ToastLength.Long).Show();
        }

        private void HandleBranchLinkSdkRequestConsult()
        {
            _branchLinkFlagName = ApplicationSession.EXTRA_SDK_REQUEST_CONSULT;
            Toast.MakeText(this, Localize.TextPleaseLoginToRequestNewVisit.t(this), ToastLength.Long).Show();
        }

        private void HandleSettingsClicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Tries the store's market: URI first and falls back to the web store page when no app
        /// handles it. Other failures are logged.
        /// </summary>
        void OnUpgradeAppVersion(bool forceUpgradeRequired)
        {
            Logger.Instance.Info("New app version is available, launching PlayStore");
            string appPackageName = global::Android.App.Application.Context.PackageName;
            try
            {
                Intent intent = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse("market://details?id=" + appPackageName));
                // NewTask is required because the activity is started from the application context
                // rather than from an activity.
                intent.SetFlags(ActivityFlags.NewTask);
                global::Android.App.Application.Context.StartActivity(intent);
            }
            catch (ActivityNotFoundException )
            {
                Intent intent = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse("http://play.google.com/store/apps/details?id=" + appPackageName));
                intent.SetFlags(ActivityFlags.NewTask);
                global::Android.App.Application.Context.StartActivity(intent);
            }
            catch (Exception ex)
            {
                Logger.Instance.Error("Unable to launch the playstore for the new version.", ex);
            }

            // A forced upgrade finishes this screen with Canceled whether or not the store opened,
            // so the user cannot continue on the old version from here.
            if (forceUpgradeRequired)
            {
                SetResult(Result.Canceled);
                Finish();
            }

        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            // Callers that started this screen for a result see Canceled on back.
            SetResult(Result.Canceled);
            Finish();
        }

        void OnRememberUserNameChanged(CheckBoxButton sender, Boolean ischecked)
        {
            try
            {
                var userPreferences = new UserPreferences();
                // Writes the checkbox's current state rather than the ischecked argument.
                userPreferences.SetRememberUserName(_chkRememberUserName.Checked);
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Remember username failed");
            }
        }

        private void SetupTextFields()
        {
            try
            {
                EditText editPasswordTxt = FindViewById<EditText>(Resource.Id.userPasswordText);
                // Any editor action on the password field, not only a specific action id, starts
                // the same login as the button.
                editPasswordTxt.EditorAction += async delegate (object sender, TextView.EditorActionEventArgs e)
                {
                    UIHelper.HideSoftKeyboard(this);
                    await OnLoginClicked(false, false);
                };
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Setup text fields failed");
            }
        }

        /// <summary>
        /// Each optional argument adds its extra only when non-null. The register button passes
        /// none, so only the landing-page flag, always false, is attached.
        /// </summary>
        private void OnRegisterClicked(RegistrationStart regStart = null, string contactId = null, string visitId = null)
        {
            try
            {
                var intent = new Intent(this.ApplicationContext, typeof(CreateAccountActivity));
                if (regStart != null)
                    intent.PutExtra(ApplicationSession.EXTRA_REGISTRATION_START, JsonConvert.SerializeObject(regStart));
                if (contactId != null)
                    intent.PutExtra(ApplicationSession.EXTRA_CONTACT_ID, contactId);
                if (visitId != null)
                    intent.PutExtra(ApplicationSession.EXTRA_PATIENT_VISIT_ID_ENCRYPTED, visitId);
                intent.PutExtra(ApplicationSession.EXTRA_FROM_SCHEDULED_VISIT_LANDING_PAGE, false);

                this.StartActivity(intent);
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Launching registration failed.");
            }
        }

        private void OnResetLoginClicked(Object sender, EventArgs e)
        {
            try
            {
                base.StartActivity(typeof(ResetPasswordActivity));
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Open reset password failed");
            }
        }

        private async Task OnLoginClicked(bool useBearerToken, bool ssoLogin)
        {
            try
            {
                string userName = null;
                string password = null;

                // With a bearer token the fields are not read, and userName and password stay
                // null. Otherwise && short-circuits, so the password is validated only after the
                // username passes, and each failure shows its own dialog.
                if (useBearerToken || (ValidateUserName(userName = FindViewById<EditText>(Resource.Id.userNameText).Text) &&
                    ValidatePassword(password = FindViewById<EditText>(Resource.Id.userPasswordText).Text)))
                {
                    ServiceResponse response;
                    // The using block disposes the progress view once LogIn finishes, including
                    // when it throws.
                    using (new ProgressView(this,
                                            GetString(Resource.String.auth_title),
                                            GetString(Resource.String.auth_message)))
                    {
                        // Any scheduled-visit token still held is sent with every login, whether
                        // by typed credentials or SSO.
                        response = await new UserAccount().LogIn(userName,
                                        password,
                                        AppInfo.GetAppVersion(),
                                        ssoLogin,
                                        _branchLinkJoinScheduledVisitToken);
                    }
                    // Runs after the progress view is gone, on the thread the await resumed on.
                    OnLoginComplete(response, userName, ssoLogin);
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Login failed");
            }
        }

        protected void LoadSaveUserNameIfPrefered()
        {
            try
            {
                var userPreferences = new UserPreferences();
                var remember = userPreferences.GetRememberUserName();

                // Restores the checkbox state. The saved username is put into the field only when
                // remember is on.
                _chkRememberUserName.Checked = remember;

                if (remember)
                {
                    string userName = userPreferences.GetUserName();
                    FindViewById<EditText>(Resource.Id.userNameText).Text = userName;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "On save user name if prefered failed");
            }
        }

        private bool ValidateUserName(string userName)
        {
            try
            {
                var validation = UserAccount.ValidateUserName(userName);

                // The result of DisplayValidationError decides whether OnLoginClicked proceeds. An
                // exception counts as invalid, so login stops.
                return UIHelper.DisplayValidationError(this, validation, Resource.String.error_dialog_validate_username_title);
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "On validate username failed");
                return false;
            }
        }

        private bool ValidatePassword(string password)
        {
            try
            {
                var validation = UserAccount.ValidatePassword(password);

                // Same pattern as ValidateUserName, using the password validation rules and the
                // password dialog title.
                return UIHelper.DisplayValidationError(this, validation, Resource.String.error_dialog_validate_password_title);
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Validate password failed");
                return false;
            }
        }

        private void OnLoginComplete(ServiceResponse response, string userName, bool ssoLogin)
        {
            try
            {
                // A null response and an unsuccessful one are handled alike. The bearer token is
                // cleared so a failed SSO token is not reused.
                if (response == null || !response.Successful)
                {
                    Logger.Instance.Warn("LoginActivity::OnLoginComplete - Login Failed");
                    ServiceConfiguration.BearerAuthToken = null;

                    Alert alert = new Alert(this, this.Resources.GetString(Resource.String.error_dialog_validate_password_title), this.Resources.GetString(Resource.String.error_login_failed));
                    if (response != null && !response.Successful && response.Messages != null && response.Messages.Count > 0)
                    {
                        // Only the first message's code is checked, case-insensitively.
                        // "ben_future" replaces the text with the benefits start date; anything
                        // else shows all the server messages.
                        if (response.Messages[0].Code.ToLower().Equals("ben_future"))
                            alert.SetMessage(string.Format(GetString(Resource.String.err_msg_benefits_inactive_login_user), (User.Instance.BenefitsStartDate)));
                        else
                            alert.SetMessage(response.Messages);
                    }

                    alert.Show();

                    GoogleAnalyticsManager.Instance.Track_App_Event(GoogleAnalyticsManager.EventCategories.LOGIN.ToString(), 
                        GoogleAnalyticsManager.Events.FAILURE.ToString());
                }
                else
                {
                    Logger.Instance.Debug("LoginActivity::OnLoginCompleted - Login Successful!");
                    User.Instance.UsingIDPAuthorization = ssoLogin;
                    GoogleAnalyticsManager.Instance.Track_App_Event(GoogleAnalyticsManager.EventCategories.LOGIN.ToString(), 
                        GoogleAnalyticsManager.Events.SUCCESS.ToString());

                    var userPreferences = new UserPreferences();
                    // The username is saved after every non-SSO success. The remember setting only
                    // controls whether it is filled in and whether the field is cleared.
                    if (!ssoLogin)// won't show a username for SSO login
                    {
                        userPreferences.SetUserName(userName);
                    }

                    // SSO logins never go to the password-change screen. Its result comes back to
                    // OnActivityResult, where Result.Ok continues to the home screen.
                    if (!ssoLogin && User.Instance.PasswordChangeRequired)
                    {
                        Logger.Instance.Debug("LoginActivity::OnLoginCompleted - Password Change Required");
                        MessageAlert.ShowAlertOk(this, Resource.String.text_success, Resource.String.msg_password_change_required, () =>
                            {
                                var intent = new Intent(this.ApplicationContext, typeof(ChangePasswordActivity));
                                intent.PutExtra(ApplicationSession.EXTRA_PASSWORD_CHANGE_REQUIRED, true);
                                StartActivityForResult(intent, CHANGE_PASSWORD_REQUEST_CODE);
                            });
                    }
                    else
                    {
                        NavigateToHome();

                        // Clear the username and/or password
                        if (!ssoLogin && !userPreferences.GetRememberUserName())
                        {
                            FindViewById<EditText>(Resource.Id.userNameText).Text = "";
                        }
                        FindViewById<EditText>(Resource.Id.userPasswordText).Text = "";
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "On login complete failed");
                GoogleAnalyticsManager.Instance.Track_App_Event(GoogleAnalyticsManager.EventCategories.LOGIN.ToString(),
                    GoogleAnalyticsManager.Events.FAILURE_EXCEPTION.ToString());
            }
        }

        /// <summary>
        /// A login done for a notification finishes with Result.Ok. Otherwise it opens the home
        /// screen with any pending visit id and sdk flag, which are cleared so they apply only
        /// once.
        /// </summary>
        private void NavigateToHome()
        {
            try
            {
                Logger.Instance.Debug("LoginActivity: NavigateToHome");

                if (_loginForNotification)
                {
                    SetResult(Result.Ok);
                    Finish();
                }
                else
                {
                    UIHelper.NavigateToHome(this, _branchLinkJoinScheduledVisitIdEncrypted, _branchLinkFlagName);
                    _branchLinkJoinScheduledVisitIdEncrypted = null;
                    _branchLinkFlagName = null;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Navigate to home failed");
            }
        }

        /// <summary>
        /// Looks up the provider's authorize endpoint with a JSON Accept header, then opens the
        /// authorization page in an external browser using a code response type and the URL-encoded
        /// redirect URI.
        /// </summary>
        private void EpicLogin(IdentityProvider idp)
        {
            Dictionary<string, string> headers = new Dictionary<string, string> {  { "Accept", "application/json" }  };

            ProgressView progress = new ProgressView(this,
                Localize.AlertTitleDirectLoginRequestingAuthorization.t(this),
                Localize.TextPleaseWait.t(this));

            ThreadPool.QueueUserWorkItem(async a =>
            {
                IdpDiscoveryServiceConfigurationResponse response = await new UserAccount().DiscoverServiceConfigurationForEpic(idp.AuthorityUrl, headers);

                RunOnUiThread(() =>
                {
                    progress.Stop();

                    if (response.Successful)
                    {
                        string url = response.AuthorizeUrl + "?response_type=code&redirect_uri=" + WebUtility.UrlEncode(idp.RedirectUri) + "&client_id=" + idp.ClientId + "&state=abc123";
                        Intent externalBrowserIntent = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(url));
                        StartActivity(externalBrowserIntent);
                    }
                    else
                    {
                        Logger.Instance.Warn("LoginActivity::EpicLogin - Unable to launch Epic login page.");
                        MessageAlert.ShowAlertOk(this,
                                Localize.AlertTitleLoginFailed.t(this),
                                Localize.AlertLaunchThirdPartyLoginPageFailure.t(this)
                            );
                    }
                });
            });
        }

        /// <summary>
        /// Fetches the OpenID discovery document from the provider's authority URL on a pool thread
        /// and starts a code request with a fresh AuthState.
        /// </summary>
        private void OpenIdConnect(IdentityProvider idp)
        {
            UIHelper.HideSoftKeyboard(this);

            ThreadPool.QueueUserWorkItem(async a =>
            {
                try
                {
                    global::Android.Net.Uri uri = global::Android.Net.Uri.Parse(idp.AuthorityUrl);
                    AuthorizationServiceConfiguration config = await AuthorizationServiceConfiguration.FetchFromUrlAsync(uri);
                    MakeAuthRequest(config, new AuthState(), idp.ClientId, idp.RedirectUri);
                }
                catch (AuthorizationException ex)
                {
                    Logger.Instance.Error(ex, "Failed to retrieve configuration.");
                    MessageAlert.ShowAlertOk(this, "Failure", "Unable to launch 3rd party login page.");
                }
            });
        }

        /// <summary>
        /// Builds a code-flow request with the openid, profile and email scopes. The return intent
        /// targets this activity with SingleTop | ClearTop and carries the serialized AuthState and
        /// discovery document, which HandleIntent reads back.
        /// </summary>
        private void MakeAuthRequest(AuthorizationServiceConfiguration serviceConfig,
                                       AuthState authState,
                                       string clientId,
                                       string redirectUri)
        {
            var authRequest = new AuthorizationRequest.Builder(serviceConfig, clientId, "code", global::Android.Net.Uri.Parse(redirectUri))
                .SetScope("openid profile email")
                .Build();

            var intent = new Intent(this, typeof(LoginActivity));
            intent.SetAction(Intent.ActionMain);
            intent.AddCategory(Intent.CategoryLauncher);
            intent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
            intent.PutExtra(EXTRA_AUTH_STATE, authState.JsonSerializeString());

            if (serviceConfig.DiscoveryDoc != null)
            {
                intent.PutExtra(EXTRA_AUTH_SERVICE_DISCOVERY, serviceConfig.DiscoveryDoc.DocJson.ToString());
            }

            // The request's hash code serves as the PendingIntent request code, so separate
            // requests get separate PendingIntents.
            var pendingIntent = PendingIntent.GetActivity(this, authRequest.GetHashCode(), intent, 0);

            // Opens the authorization page in a custom tab whose toolbar uses the app's primary
            // color. The result arrives through the PendingIntent above.
            authService.PerformAuthorizationRequest(
                authRequest,
                pendingIntent,
                authService.CreateCustomTabsIntentBuilder()
                    .SetToolbarColor(new global::Android.Graphics.Color(global::Android.Support.V4.Content.ContextCompat.GetColor(this, Resource.Color.colorPrimary)))
                    .Build());
        }
        
        /// <summary>
        /// Extra keys shared by MakeAuthRequest, which writes them, and GetAuthStateFromIntent,
        /// which reads the auth state.
        /// </summary>
        private static string EXTRA_AUTH_STATE = "authState";
        private static string EXTRA_AUTH_SERVICE_DISCOVERY = "authServiceDiscovery";
        
        /// <summary>
        /// Reads ClientAuthentication first to check the token endpoint's authentication can be
        /// built. If the method is unsupported, it logs and stops before sending the request.
        /// </summary>
        private void PerformTokenRequest(TokenRequest request)
        {
            try
            {
                var clientAuthentication = _authState.ClientAuthentication;
            }
            catch(ClientAuthenticationUnsupportedAuthenticationMethod ex)
            {
                Logger.Instance.Error(ex, "Token request cannot be made, client authentication for the token endpoint could not be constructed.");
                return;
            }
            
            authService.PerformTokenRequest(request, ReceivedTokenResponse);
        }

        /// <summary>
        /// Folds the token result into _authState and then takes its access token as the bearer
        /// token.
        /// </summary>
        private void ReceivedTokenResponse(TokenResponse tokenResponse, AuthorizationException authException)
        {
            _authState.Update(tokenResponse, authException);

            GetBearerToken();
        }

        /// <summary>
        /// Returns null when the extra is absent or cannot be deserialized, and HandleIntent then
        /// skips the OpenID path.
        /// </summary>
        private AuthState GetAuthStateFromIntent(Intent intent)
        {
            if (!intent.HasExtra(EXTRA_AUTH_STATE))
            {
                return null;
            }

            try
            {
                return AuthState.JsonDeserialize(intent.GetStringExtra(EXTRA_AUTH_STATE));
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Unable to retrieve auth state.");
                return null;
            }
        }

        /// <summary>
        /// Hops to a pool thread and straight back to the UI thread. There it sets the bearer token
        /// from _authState and runs an SSO login.
        /// </summary>
        private void GetBearerToken()
        {
            var progress = new ProgressView(this,
                Localize.AlertTitleValidateUserAuthorization.t(this),
                Localize.TextPleaseWait.t(this));

            ThreadPool.QueueUserWorkItem(a =>
            {
                RunOnUiThread(async () =>
                {
                    progress.Stop();
                    ServiceConfiguration.BearerAuthToken = _authState.AccessToken;
                    await OnLoginClicked(true, true);
                });
            });
        }
    }
}
