/*
 * Login tab for an online mode: it checks that the server is up, logs in with the stored or typed
 * credentials, fetches the user's battle data and shows name, record and rank. The flow runs
 * through callbacks. Login leads to OnLoginCallback, which on success requests battle data, and
 * OnRetrieveUserBattleDataCallback swaps the login view for the user data view and sets isLogin.
 * Once isLogin is true, later calls to Open skip the login view and request fresh battle data.
 * Register checks length and characters locally before sending, and UploadData sends hero data
 * behind a loading popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabForgottenTowerLogin : sTab
{
    [Header("Pre-login")]
    public GameObject loginObj;

    [SerializeField]
    private Text logText;
    [SerializeField]
    private GameObject refreshButton;
    [SerializeField]
    private Button loginButton;
    [SerializeField]
    private Button registerButton;
    [SerializeField]
    private InputField idField;
    [SerializeField]
    private InputField pwField;

    [Header("UserData")]
    public GameObject userDataObj;

    [SerializeField]
    private Text heroNameText;
    [SerializeField]
    private Text battleStatText;
    [SerializeField]
    private Text mmrStatText;

    /// <summary>
    /// Belongs to this component instance. Once a successful data fetch sets it, nothing here
    /// clears it, so Open keeps taking the logged-in branch.
    /// </summary>
    bool isLogin = false;

    /// <summary>
    /// Fixed messages that the login and register steps show in logText or in dialogs.
    /// </summary>
    private class Statement
    {
        public static readonly string CHECKING = "Checking server avaiability...";

        public static readonly string CHECKED_SUCCESS = "Server is online...";

        public static readonly string CHECKED_FAIL = "Server is offline...";

        public static readonly string LOGIN = "Login...";

        public static readonly string LOGIN_FAIL = "Login failed!";

        public static readonly string LOGIN_SUCCESS = "Login succeed ! Querying data...";

        public static readonly string RETRIEVE_DATA_FAIL = "Fail to query data, please try again later!";

        public static readonly string REGISTER_POPUP_TITLE = "Register";

        public static readonly string REGISTER_FAIL_UN_PW_LENGTH = "Username and password length must be between 5-15";

        public static readonly string REGISTER_FAIL_UN_REQUIREMENT = "Username must not contains special characters and not starts with numbers";

        public static readonly string REGISTER_FAIL_PW_REQUIREMENT = "Password must not contains special characters";

        public static readonly string REGISTER_FAIL_USER_EXIST = "Username exists";

        public static readonly string REGISTER_FAIL_GENERAL = "Register failed!";

        public static readonly string CONNECTION_ERROR = "Connection error!";

        public static readonly string REGISTER_SUCCESS = "Register success!";
    }

    public override void Open()
    {
        base.Open();

        if (isLogin == false)
        {
            loginObj.SetActive(true);
            userDataObj.SetActive(false);

            // Fills the fields from the connection data held by NetworkSystem, so a returning user
            // can press Login without retyping.
            UserNetworkData info = NetworkSystem.UserData;
            idField.text = info.connectData.username;
            pwField.text = info.connectData.password;

            // The login and register buttons keep their current state until the availability
            // callback sets them.
            CheckServer();
        }
        else
        {
            loginObj.SetActive(false);
            userDataObj.SetActive(true);

            // The logged-in branch fetches battle data again on every Open, with no login round
            // trip and no loading popup.
            NetworkSystem.API.GetUserBattleData(OnRetrieveUserBattleDataCallback);
        }
    }

    public void CheckServer()
    {
        logText.text = Statement.CHECKING;
        refreshButton.SetActive(false);
        NetworkSystem.API.CheckServerAvailability(OnCheckServerAvailability);
    }

    private void OnCheckServerAvailability(bool success)
    {
        // The refresh button is offered only on failure, and login and register are enabled only
        // on success.
        refreshButton.SetActive(!success);
        loginButton.interactable = success;
        registerButton.interactable = success;
        if (success)
        {
            logText.text = Statement.CHECKED_SUCCESS;
        }
        else
        {
            logText.text = Statement.CHECKED_FAIL;
        }
    }

    public void Login()
    {
        logText.text = Statement.LOGIN;
        // Disabling both buttons stops a second request from the UI while this one is pending;
        // OnLoginCallback enables them again on failure.
        loginButton.interactable = false;
        registerButton.interactable = false;
        NetworkSystem.API.LoginServer(idField.text, pwField.text, OnLoginCallback);
        UISystem.ShowPopup<PopupLoading>();
    }

    /// <summary>
    /// LOGIN_SUCCESS means login succeeded; the loading popup stays open through the battle data request and
    /// is closed by that callback.
    /// </summary>
    private void OnLoginCallback(int result)
    {
        if (result == ConnectAPI.Code.LOGIN_SUCCESS)
        {
            NetworkSystem.API.GetUserBattleData(OnRetrieveUserBattleDataCallback);
        }
        else
        {
            logText.text = Statement.LOGIN_FAIL;
            loginButton.interactable = true;
            registerButton.interactable = true;
            UISystem.ClosePopup<PopupLoading>();
        }
    }

    /// <summary>
    /// EXECUTE_SUCCESS means the data arrived. The loading popup is closed on both branches, but on failure
    /// the login and register buttons stay disabled.
    /// </summary>
    private void OnRetrieveUserBattleDataCallback(int result)
    {
        if (result == ConnectAPI.Code.EXECUTE_SUCCESS)
        {
            loginObj.SetActive(false);
            userDataObj.SetActive(true);
            isLogin = true;

            UpdateData();
        }
        else
        {
            logText.text = Statement.RETRIEVE_DATA_FAIL;
        }

        UISystem.ClosePopup<PopupLoading>();
    }

    private void UpdateData()
    {
        // Reads the battle data that the fetch stored in NetworkSystem.UserData, so it must run
        // after a successful fetch.
        UserBattleData data = NetworkSystem.UserData.battleData;
        heroNameText.text = data.name;

        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        builder.Append("Total: ").AppendLine(data.total.ToString());
        builder.Append("Win: ").AppendLine(data.win.ToString());
        // Losses are derived as total minus wins.
        builder.Append("Lose: ").AppendLine((data.total - data.win).ToString());
        // Win rate is a percentage with two decimals, guarded against division by zero. Total 8
        // and win 3 give 3 * 100 / 8 = 37.50%, and total 0 prints 0%.
        builder.Append("WR: ").Append(data.total == 0 ? "0" : string.Format("{0:F2}", data.win * 100f / data.total)).AppendLine("%");

        battleStatText.text = builder.ToString();

        // Setting Length to zero empties the builder so it can be reused for the second text
        // block.
        builder.Length = 0;
        builder.Append("Point: ").AppendLine(data.mmr.ToString());
        builder.Append("Floor: ").AppendLine(data.rank.ToString());

        mmrStatText.text = builder.ToString();
    }

    public void Register()
    {
        Debug.Log("Register");
        int usernameLength = idField.text.Length;
        int passwordLength = pwField.text.Length;
        // Both lengths must fall in 5 to 15 inclusive, so a 4 or 16 character entry fails here
        // before any pattern check.
        if (usernameLength < 5 || usernameLength > 15 || passwordLength < 5 || passwordLength > 15)
        {
            UISystem.ShowPopup<PopupDialog>().ShowMessageDialog(Statement.REGISTER_POPUP_TITLE, Statement.REGISTER_FAIL_UN_PW_LENGTH);
            return;
        }

        // A letter first, then one or more letters or digits. "a1234" passes, while "1abcd" and
        // "ab_cd" fail. The pattern alone would accept 2 to 4 characters, but the length check
        // above already rejects those.
        System.Text.RegularExpressions.Regex usernamePattern = new System.Text.RegularExpressions.Regex("^[a-zA-Z][0-9a-zA-Z]+$");
        if (!usernamePattern.IsMatch(idField.text))
        {
            UISystem.ShowPopup<PopupDialog>().ShowMessageDialog(Statement.REGISTER_POPUP_TITLE, Statement.REGISTER_FAIL_UN_REQUIREMENT);
            return;
        }

        // Letters and digits only; any other character fails.
        System.Text.RegularExpressions.Regex passwordPattern = new System.Text.RegularExpressions.Regex("^[0-9a-zA-Z]+$");
        if (!passwordPattern.IsMatch(pwField.text))
        {
            UISystem.ShowPopup<PopupDialog>().ShowMessageDialog(Statement.REGISTER_POPUP_TITLE, Statement.REGISTER_FAIL_PW_REQUIREMENT);
            return;
        }

        // Unlike Login, this sends without disabling buttons or showing the loading popup. The
        // callback reports the result but does not log the user in.
        NetworkSystem.API.RegisterNewUser(idField.text, pwField.text, OnRegisterNewUserCallback);
    }

    /// <summary>
    /// REGISTER_USER_EXIST means the user exists, REGISTER_SUCCESS success, CONNECT_DB_FAILED and
    /// CONNECTION_ERROR a connection error; any other code leaves the log text unchanged.
    /// </summary>
    private void OnRegisterNewUserCallback(int code)
    {
        switch (code)
        {
            case ConnectAPI.Code.REGISTER_USER_EXIST: logText.text = Statement.REGISTER_FAIL_USER_EXIST;
                break;
            case ConnectAPI.Code.REGISTER_SUCCESS:
                logText.text = Statement.REGISTER_SUCCESS;
                Debug.Log ("Experimental log here");
                UISystem.ShowPopup<PopupDialog>().ShowMessageDialog ("Grinding Quest", "This feature is still in beta so please report to us if you find any bugs by emailing to support@studio.example. Have fun grinding!", null);
                break;
            case ConnectAPI.Code.CONNECT_DB_FAILED:
            case ConnectAPI.Code.CONNECTION_ERROR:
                logText.text = Statement.CONNECTION_ERROR;
                break;
        }
    }

    public void UploadData()
    {
        // The popup opens before the request, and the callback closes it before showing the result
        // dialog.
        UISystem.ShowPopup<PopupLoading>();
        NetworkSystem.API.UploadHeroData(OnUploadDataCallback);
    }

    private void OnUploadDataCallback(int code)
    {
        UISystem.ClosePopup<PopupLoading>();
        // EXECUTE_SUCCESS counts as success, the same code the battle data request uses.
        if (code == ConnectAPI.Code.EXECUTE_SUCCESS)
        {
            UISystem.ShowPopup<PopupDialog>().ShowMessageDialog("Upload", "Upload data success");
        }
        else
        {
            UISystem.ShowPopup<PopupDialog>().ShowMessageDialog("Upload", "Upload data fail");
        }
    }

    public void GotoLeaderboard()
    {
        UISystem.GetPanel<PanelForgottenTower>().OpenTab(1);
    }

    public void GotoMMRBattle()
    {
        UISystem.GetPanel<PanelForgottenTower>().OpenTab(2);
    }
}
