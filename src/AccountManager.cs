/*
 * Keeps one static account User in step with two stores: a JSON copy in the keychain and the
 * server user held by ServerUser. At startup Awake picks one path: refresh a saved session, adopt
 * the server user, merge the keychain user into the server one, retry account creation, or restore
 * a session from tokens kept in the keychain user. Merges and server replies end in
 * checkUsersPossessionsVersion, which rewrites the keychain and uploads the user through
 * updateAccountUserToNorvovelServer. The PlayerPrefs flags "is_user_sync_server" and
 * "has_to_try_create_user" carry sync state between launches. Methods that start coroutines go
 * through the instance field, so Awake must have run before they are called.
 */
using System.Collections.Generic;
using Selbenix;
using Selbenix.M_Keychain;
using Selbenix.M_Server;
using Selbenix.Utils;
using UnityEngine;

public class AccountManager : MonoBehaviour
{
    private static AccountManager instance;

    /// <summary>
    /// Index 0 is sent after a successful account creation, and index 1 after an upload that fails
    /// with an unexpected server error.
    /// </summary>
    [SerializeField] private NorvovelAnalyticsEventTracker analyticsEventTracker;

    #region Fields

    /// <summary>
    /// Shared by every static method below and often replaced as a whole, so code that holds an old
    /// reference can end up editing a user that is no longer the account.
    /// </summary>
    public static User accountUser { get; private set; }
    public static bool hasToDisplayBtnLater { get; set; }

    #endregion Fields

    #region Unity

    private void Awake()
    {
        if (instance == null) //check that the AccountManager doesn't exist yet
        {
            instance = this;
            // Reads GameManager's static flag, which GameManager.Awake loads from PlayerPrefs;
            // before that load it is still false.
            hasToDisplayBtnLater = GameManager.isUnlocked;
            // Starts from an empty User, so accountUser is not null even when Awake returns early
            // below.
            accountUser = new User();
            try {
                // Both session keys saved means a session can be refreshed, and
                // callbackRefreshSessionResponse decides what happens next.
                if (PlayerPrefsUtility.has("session_token") && PlayerPrefsUtility.has("sessions_refresh"))
                    StartCoroutine(ServerUser.refreshSession(callbackRefreshSessionResponse));
                else {
                    // If the JSON is missing or fails to parse, userStored stays a default User,
                    // so the email checks below treat it as having no stored account.
                    string userJsonStored = Keychain.read(KeychainItem.User);
                    User userStored = new User();
                    if (!string.IsNullOrEmpty(userJsonStored)) {
                        try {
                            JsonUtility.FromJsonOverwrite(userJsonStored, userStored);
                        } catch (System.Exception e) {
                            Debug.Log("Handled Exception: " + e);
                        }
                    }
                    // With no stored email and no server user there is nothing to sync, and
                    // accountUser stays empty.
                    if (string.IsNullOrEmpty(userStored.email) && ServerUser.user == null)
                        return;
                    // The server copy wins when the last upload succeeded, or when only the server
                    // has a user.
                    if (PlayerPrefsUtility.get("is_user_sync_server", false) || (string.IsNullOrEmpty(userStored.email) && ServerUser.user != null))
                        updateUserFromNorvovelServer();
                    else {
                        // The keychain user becomes the account. The branches that follow are
                        // tried in order: with no email the keychain entry is deleted, a server
                        // user is merged, a pending creation is retried, or saved tokens restore a
                        // session.
                        accountUser = userStored;
                        if (string.IsNullOrEmpty(userStored.email))
                            Keychain.delete(KeychainItem.User);
                        else if (ServerUser.user != null)
                            mergeKeychainAndServerUser();
                        else if (PlayerPrefsUtility.get("has_to_try_create_user", false))
                            createUserNorvovelServer();
                        else if (!string.IsNullOrEmpty(accountUser.token ) && !string.IsNullOrEmpty(accountUser.refresh)) {
                            // Copies the tokens into the keys checked above, so later launches
                            // take the refresh path directly.
                            PlayerPrefsUtility.set("session_token", accountUser.token);
                            PlayerPrefsUtility.set("sessions_refresh", accountUser.refresh);
                            instance.StartCoroutine(ServerUser.refreshSession(callbackRefreshSessionResponse));
                        }
                    }
                }
            }
            catch(System.Exception e) {
                // Any exception during startup is logged and swallowed, and accountUser keeps
                // whatever value it had reached.
                Debug.Log($"ERROR ACCOUNT MANAGER: {e.ToString()}");
            }
        }
        else
        {
            Destroy(gameObject); // destroy additional copies of AccountManager
        }
    }

    #endregion Unity

    #region Class Methods

    #region Server methods

    /// <summary>
    /// Sets the retry flag before the request, so a request that fails or never returns is tried
    /// again at the next launch. It then marks the toy, saves to the keychain, registers each
    /// child's first name for child tracking, and requests a session with the email and an empty
    /// second argument. The callback clears the flag on success or on error 104.
    /// </summary>
    public static void createUserNorvovelServer()
    {
        PlayerPrefsUtility.set("has_to_try_create_user", true);
        setUserToy(GameManager.productType);
        Keychain.write(KeychainItem.User, accountUser.ToString());
        foreach (Child child in accountUser.children)
            UpdateChildsServerPlayersPrefs.manageAddChildAction(child.firstName);
        instance.StartCoroutine(ServerUser.createSession(accountUser.email, string.Empty, callbackUserCreateOnNorvovelServer, true));
    }

    /// <summary>
    /// Returns early without a server user. Otherwise it adopts the ServerUser.user object itself,
    /// so accountUser and the server user are one object, and copies the session tokens onto it
    /// before the version check saves and uploads it.
    /// </summary>
    public static void updateUserFromNorvovelServer()
    {
        if (ServerUser.user == null || accountUser == null) return;
        accountUser = ServerUser.user;
        accountUser.token = ServerUser.session.token;
        accountUser.refresh = ServerUser.session.refresh;
        checkUsersPossessionsVersion();
    }

    /// <summary>
    /// Replaces the account and saves it to the keychain without uploading it.
    /// </summary>
    public static void updateUserFromRefUser(User _refUser)
    {
        accountUser = _refUser;
        Keychain.write(KeychainItem.User, accountUser.ToString());
    }

    #endregion Server methods

    /// <summary>
    /// Acts only when the keychain user has a token. It adds the current app, matched by
    /// typeString, to the user and to each child that lacks it, sets the toy flag, then uploads.
    /// </summary>
    public static void unlockNewApp()
    {
        if (getKeychainStatus() != AnalyticsPropertyKeyChainStatus.TokenOK) return;
        // Set general app state
        if (!accountUser.products.Exists(p => p.typeString.Equals(GameManager.app.typeString))) accountUser.products.Add(GameManager.app);
        // Set App toys state
        foreach (Child child in accountUser.children) if (!child.products.Exists(p => p.typeString.Equals(GameManager.app.typeString))) child.products.Add(GameManager.app);
        setUserToy(GameManager.productType);
        // Update in the Server
        updateAccountUserToNorvovelServer();
    }

    /// <summary>
    /// Returns the keychain user's type only when it is Parent or Teacher; otherwise it returns
    /// "Customer" if the app is unlocked and "Visitor" if it is not.
    /// </summary>
    public static string getUserProfileType()
    {
        string typeName = getCurrentUserInKeychain().typeName;
        if (typeName.isEqual(UserType.Parent.ToString()) || typeName.isEqual(UserType.Teacher.ToString()))
            return typeName;
        return GameManager.isUnlocked ? "Customer" : "Visitor";
    }

    /// <summary>
    /// Returns one of three levels: Empty when nothing is stored or the read throws, NotEmpty when
    /// JSON is present, and TokenOK when that JSON parses with a non-empty token. A parse exception
    /// after the JSON is found leaves the result at NotEmpty.
    /// </summary>
    public static AnalyticsPropertyKeyChainStatus getKeychainStatus()
    {
        AnalyticsPropertyKeyChainStatus keychainStatus = AnalyticsPropertyKeyChainStatus.Empty;
        try {
            string userStoredJson = Keychain.read(KeychainItem.User);
            if (!string.IsNullOrEmpty(userStoredJson)) {
                keychainStatus = AnalyticsPropertyKeyChainStatus.NotEmpty;
                User userStored = JsonUtility.FromJson<User>(userStoredJson);
                if (userStored != null)
                    if (!string.IsNullOrEmpty(userStored.token)) keychainStatus = AnalyticsPropertyKeyChainStatus.TokenOK;
            }
        }
        catch (System.Exception e) {
            Debug.Log($"Handled Exception: {e.ToString()}");
        }
        return keychainStatus;
    }

    /// <summary>
    /// Builds a new User on each call, so edits to the result touch neither accountUser nor the
    /// keychain. A missing or unreadable entry yields a default User.
    /// </summary>
    public static User getCurrentUserInKeychain()
    {
        User user = new User();
        string userStoredJson = Keychain.read(KeychainItem.User);
        if (!string.IsNullOrEmpty(userStoredJson))
        {
            try { JsonUtility.FromJsonOverwrite(userStoredJson, user); }
            catch (System.Exception e) { Debug.Log($"Handled Exception: {e.ToString()}"); }
        }
        return user;
    }

    /// <summary>
    /// Returns text rather than a bool, and "Yes" only for TokenOK.
    /// </summary>
    public static string isUserLoggedIn()
    {
        if (getKeychainStatus() == AnalyticsPropertyKeyChainStatus.TokenOK)
            return "Yes";
        return "No";
    }

    #region Private

    /// <summary>
    /// Only these three product types set a flag; any other type leaves the user unchanged. The
    /// flags are only ever set to true here.
    /// </summary>
    private static void setUserToy(NorvovelProductType _productType)
    {
        switch (_productType)
        {
            case NorvovelProductType.Number: accountUser.hasSmartNumbers = true; break;
            case NorvovelProductType.Letter: accountUser.hasSmartLetters = true; break;
            case NorvovelProductType.LetterLow: accountUser.hasSmartLettersLow = true; break;
        }
    }

    #region Callback

    /// <summary>
    /// A failed refresh clears the sync flag, so the server copy is no longer preferred at the next
    /// startup. Whatever the outcome, a token in the keychain leads to adopting the server user,
    /// which does nothing if ServerUser.user is null.
    /// </summary>
    private static void callbackRefreshSessionResponse(ServerResponse _response)
    {
        if(!_response.state)
            PlayerPrefsUtility.set("is_user_sync_server", false);
        if (getKeychainStatus() == AnalyticsPropertyKeyChainStatus.TokenOK) updateUserFromNorvovelServer();
    }

    /// <summary>
    /// On success it sends analytics, stops retries, stores the new session tokens in the keychain,
    /// and uploads the user.
    /// </summary>
    private static void callbackUserCreateOnNorvovelServer(ServerResponse _response) {
        if (_response.state)
        {
            instance.analyticsEventTracker.sendEventsTriggeredByIndex(0);
            PlayerPrefsUtility.set("has_to_try_create_user", false);
            accountUser.token = ServerUser.session.token;
            accountUser.refresh = ServerUser.session.refresh;
            Keychain.write(KeychainItem.User, accountUser.ToString());
            updateAccountUserToNorvovelServer();
        }
        else {
            ServerException error = _response.item as ServerException;
            switch (error.code)
            {
                // Error 104 stops further creation attempts. Any other error leaves the flag set,
                // so the next launch retries.
                case 104:
                    PlayerPrefsUtility.set("has_to_try_create_user", false);
                    break;
            }
        }
    }

    /// <summary>
    /// Success sets the sync flag, so at the next launch Awake prefers the server copy, and it also
    /// tells the child tracking that the sync is done.
    /// </summary>
    private static void callbackUserUpdateOnNorvovelServer(ServerResponse _response)
    {
        if (_response.state)
        {
            PlayerPrefsUtility.set("is_user_sync_server", true);
            UpdateChildsServerPlayersPrefs.syncWithServerSuccessfull();
        }
        else
        {
            ServerException error = _response.item as ServerException;
            if(error.code == (int)ServerErrorCode.SERVER_UNEXPECTED_ERROR)
                instance.analyticsEventTracker.sendEventsTriggeredByIndex(1);
        }
    }

    #endregion Callback

    /// <summary>
    /// Raises the stored version of the current app for the user and for each child, and adds this
    /// device if no matching device is listed. It writes the keychain before the upload, so the
    /// local copy keeps these changes even if the upload fails.
    /// </summary>
    private static void checkUsersPossessionsVersion()
    {
        updateProductsVersion(accountUser.products);
        foreach (Child child in accountUser.children) updateProductsVersion(child.products);
        if (!accountUser.devices.Exists(d => NorvovelDeviceUtility.areDevicesEquals(d, NorvovelDeviceUtility.getCurrentDevice())))
            accountUser.devices.Add(NorvovelDeviceUtility.getCurrentDevice());
        Keychain.write(KeychainItem.User, accountUser.ToString());
        updateAccountUserToNorvovelServer();
    }

    /// <summary>
    /// Server devices are copied only when the server lists more devices than the local user does.
    /// </summary>
    private static void mergeKeychainAndServerUser()
    {
        accountUser.products = mergeProductsWithServer(accountUser.products, ServerUser.user.products);
        if (ServerUser.user.devices.Count > accountUser.devices.Count)
            foreach (Device device in ServerUser.user.devices) if (!accountUser.devices.Exists(d => NorvovelDeviceUtility.areDevicesEquals(d, device))) accountUser.devices.Add(device);
        mergeChildrensWithServer();
        checkUsersPossessionsVersion();
    }

    /// <summary>
    /// Reads pending child edits from PlayerPrefs slots 1 to 5: deletions (old_name_childN),
    /// additions (new_added_childN) and renames (old_name_childN to new_name_childN).
    /// </summary>
    private static void mergeChildrensWithServer()
    {
        List<string> namesChildDeleted = new List<string>();
        List<string> namesChildAdded = new List<string>();
        List<Child> childrensNewList = new List<Child>();

        for (int i = 1; i <= 5; ++i)
        {
            if(PlayerPrefsUtility.get("delete_name_child"+i, false)) namesChildDeleted.Add(PlayerPrefsUtility.get("old_name_child"+i, string.Empty));
            if(PlayerPrefsUtility.get("add_child"+i, false)) namesChildAdded.Add(PlayerPrefsUtility.get("new_added_child"+i, string.Empty));
        }

        // With no pending deletions and different counts, only local children whose first name is
        // on the server are kept. Locally added children are appended to the server list first so
        // that they survive. Example: local [A, B], server [A], B added gives server [A, B] and
        // local [A, B]; without the addition, local becomes [A].
        if (namesChildDeleted.Count == 0  && ServerUser.user.children.Count != accountUser.children.Count)
        {
            foreach(Child childInLocal in accountUser.children)
            {
                bool isOnServer = false;
                if(namesChildAdded.Contains(childInLocal.firstName)) ServerUser.user.children.Add(childInLocal);
                foreach(Child childInServer in ServerUser.user.children)
                    if(childInLocal.firstName.Equals(childInServer.firstName))
                    {
                        isOnServer = true;
                        break;
                    }

                if(isOnServer) childrensNewList.Add(childInLocal);
            }
            accountUser.children = childrensNewList;
        }
        else
        {
            // Otherwise the server list gets the added children, drops the deleted names, and
            // takes the renames. Each local child then merges product usage with the server child
            // of the same name, and server children missing locally are appended.
            foreach(Child childInLocal in accountUser.children)
                if(namesChildAdded.Contains(childInLocal.firstName)) ServerUser.user.children.Add(childInLocal);

            foreach(Child childInServer in ServerUser.user.children)
                if(!namesChildDeleted.Contains(childInServer.firstName)) childrensNewList.Add(childInServer);

            ServerUser.user.children = childrensNewList;

            for (int i = 1; i <= 5; ++i)
            {
                if(PlayerPrefsUtility.get("rename_child"+i, false))
                    foreach(Child childInServer in ServerUser.user.children)
                    {
                        if(childInServer.firstName.Equals(PlayerPrefsUtility.get("old_name_child"+i, string.Empty)))
                            childInServer.firstName = PlayerPrefsUtility.get("new_name_child"+i, string.Empty);
                    }
            }

            for (int i = 0; i < accountUser.children.Count; ++i)
                accountUser.children[i].products = mergeProductsWithServer(accountUser.children[i].products, (ServerUser.user.children.Find(c => c.firstName.Equals(accountUser.children[i].firstName)) ?? new Child()).products);

            if (ServerUser.user.children.Count > accountUser.children.Count)
                foreach (Child childInServer in ServerUser.user.children) if(!accountUser.children.Exists(c => c.firstName.Equals(childInServer.firstName))) accountUser.children.Add(childInServer);
        }
    }

    /// <summary>
    /// Works on the local list in place and returns it. For products with the same typeString it
    /// keeps the larger timeUsage, and it adds server-only products when the server list is longer.
    /// Example: local [X:10], server [X:25, Y:5] gives [X:25, Y:5].
    /// </summary>
    private static List<NorvovelApp> mergeProductsWithServer(List<NorvovelApp> _localProducts, List<NorvovelApp> _serverProducts) {
        foreach (NorvovelApp localApp in _localProducts) {
            foreach (NorvovelApp serverApp in _serverProducts) {
                if (localApp.typeString.Equals(serverApp.typeString) && localApp.timeUsage < serverApp.timeUsage)
                    localApp.timeUsage = serverApp.timeUsage;
            }
        }
        if (_serverProducts.Count > _localProducts.Count)
            foreach (NorvovelApp serverApp in _serverProducts) if (!_localProducts.Exists(p => p.typeString.Equals(serverApp.typeString))) _localProducts.Add(serverApp);
        return _localProducts;
    }

    /// <summary>
    /// Clears the sync flag before the request, so an interrupted upload counts as not synced until
    /// the callback sets the flag again. Nothing is sent when there is no server user.
    /// </summary>
    private static void updateAccountUserToNorvovelServer() {
        PlayerPrefsUtility.set("is_user_sync_server", false);
        if (ServerUser.user != null) {
            ServerUser.user = accountUser;
            instance.StartCoroutine(ServerUser.updateUser(callbackUserUpdateOnNorvovelServer));
        }
    }

    /// <summary>
    /// Only entries whose typeString is this app's name are checked. A stored version below
    /// appVersion is replaced, so "1.2" with appVersion 1.5 becomes "1.5".
    /// </summary>
    private static void updateProductsVersion(List<NorvovelApp> _norvovelApps)
    {
        foreach (NorvovelApp product in _norvovelApps)
        {
            if (product.typeString.Equals(GameManager.appName.ToString()))
            {
                float productVersion = (float)System.Convert.ToDouble(product.version);
                if(productVersion < GameManager.appVersion) product.version = GameManager.app.version;
            }
        }
    }

    #endregion Private

    #endregion Class Methods
}
