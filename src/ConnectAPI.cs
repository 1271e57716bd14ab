/*
 * Wraps each server request in a coroutine started on this component. The public method captures
 * its arguments, and the coroutine waits 0.2 seconds through the shared cached yielder. It then
 * posts a form to one of two endpoints and reports a result code through the callback. Successful
 * replies are decoded into Response: rs holds one of the Code values, and msg carries either a
 * plain value or a nested JSON string that is handed to NetworkSystem.UserData. Transport errors
 * never reach the parser; they produce CONNECTION_ERROR for account calls and EXECUTE_FAIL for
 * data calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ConnectAPI : MonoBehaviour
{
    public void CheckServerAvailability(apicallback<bool> callback)
    {
        StartCoroutine(_CheckServerAvaiability(callback));
    }

    IEnumerator _CheckServerAvaiability(apicallback<bool> callback)
    {
        // The pause comes before anything else, so every request starts at least 0.2 seconds after
        // the call, and the same WaitForSeconds object is reused by every request.
        yield return Utils.Yielder.GetTimeYielder(0.2f);

        // The using block disposes the WWW once the branch below has run, so the reply is read and
        // the callback invoked inside it.
        using (WWW w = new WWW(API.CHECK_AVAIL))
        {
            yield return w;
            if (string.IsNullOrEmpty(w.error))
            {
                // The ping reply is expected to be a bare integer, and only 1 counts as available;
                // a non-numeric body makes int.Parse throw, which ends the coroutine without
                // calling back.
                int status = int.Parse(w.text);
                if (status == 1)
                {
                    callback(true);
                }
                else
                {
                    callback(false);
                }
            }
            else
            {
                callback(false);
            }
        }
    }

    public void RegisterNewUser(string username, string password, apicallback<int> callback)
    {
        StartCoroutine(_RegisterNewUser(username,password,callback));
    }

    IEnumerator _RegisterNewUser(string username, string password, apicallback<int> callback)
    {
        yield return Utils.Yielder.GetTimeYielder(0.2f);

        WWWForm form = new WWWForm();
        form.AddField("act","acc");
        form.AddField("med","reg");
        form.AddField("un", username);
        form.AddField("pw", password);

        using (WWW w = new WWW(API.CONNECTION, form))
        {
            yield return w;
            if (string.IsNullOrEmpty(w.error))
            {
                Response rp = JsonUtility.FromJson<Response>(w.text);
                // The callback runs before the credentials are stored, so code reacting to
                // REGISTER_SUCCESS inside it still sees the previous connectData.
                callback(rp.rs);
                if (rp.rs == Code.REGISTER_SUCCESS)
                {
                    // Stores the credentials with uid 1 in memory only; the three-argument
                    // UpdateConnectData writes nothing to PlayerPrefs.
                    NetworkSystem.UserData.UpdateConnectData(username, password, 1);
                }
            }
            else
            {
                callback(Code.CONNECTION_ERROR);
            }
        }
    }

    public void LoginServer(string username, string password, apicallback<int> callback)
    {
        StartCoroutine(_LoginServer(username, password, callback));
    }

    IEnumerator _LoginServer(string username, string password, apicallback<int> callback)
    {
        yield return Utils.Yielder.GetTimeYielder(0.2f);

        WWWForm form = new WWWForm();
        form.AddField("act", "acc");
        form.AddField("med", "log");
        form.AddField("un", username);
        form.AddField("pw", password);

        using (WWW w = new WWW(API.CONNECTION, form))
        {
            yield return w;
            if (string.IsNullOrEmpty(w.error))
            {
                Debug.Log(w.text);
                Response rp = JsonUtility.FromJson<Response>(w.text);
                // On LOGIN_SUCCESS the msg field carries the user id as text; it is parsed and
                // stored before the callback runs, so the callback can rely on connectData.uid.
                if (rp.rs == Code.LOGIN_SUCCESS)
                {
                    NetworkSystem.UserData.UpdateConnectData(username, password, int.Parse( rp.msg));
                }
                callback(rp.rs);
            }
            else
            {
                callback(Code.CONNECTION_ERROR);
            }
        }
    }

    public void GetUserBattleData(apicallback<int> callback)
    {
        // The uid is read when the call is made and passed into the coroutine, so a later change
        // to connectData does not alter this request.
        StartCoroutine(_GetUserBattleData(NetworkSystem.UserData.connectData.uid,callback));
    }

    IEnumerator _GetUserBattleData(int uid, apicallback<int> callback)
    {
        yield return Utils.Yielder.GetTimeYielder(0.2f);

        WWWForm form = new WWWForm();
        form.AddField("act", "data");
        form.AddField("type", "udata");
        form.AddField("uid", uid);

        using (WWW w = new WWW(API.CONNECTION, form))
        {
            yield return w;
            if (string.IsNullOrEmpty(w.error))
            {
                Response rp = JsonUtility.FromJson<Response>(w.text);

                // Here msg is a nested JSON document that UpdateBattleData decodes into
                // UserBattleData; on any other code the previous battleData is kept.
                if (rp.rs == Code.EXECUTE_SUCCESS)
                {
                    NetworkSystem.UserData.UpdateBattleData(rp.msg);
                }
                callback(rp.rs);
            }
            else
            {
                callback(Code.EXECUTE_FAIL);
            }
        }
    }

    public void GetTop10MMR(apicallback<int> callback)
    {
        StartCoroutine(_GetTop10MMR(callback));
    }

    IEnumerator _GetTop10MMR(apicallback<int> callback)
    {
        yield return Utils.Yielder.GetTimeYielder(0.2f);

        WWWForm form = new WWWForm();
        form.AddField("act", "data");
        form.AddField("type", "top10");

        using (WWW w = new WWW(API.CONNECTION, form))
        {
            yield return w;
            if (string.IsNullOrEmpty(w.error))
            {
                Response rp = JsonUtility.FromJson<Response>(w.text);

                // The nested JSON is decoded into MMRRankAPI, replacing rankData only on
                // EXECUTE_SUCCESS.
                if (rp.rs == Code.EXECUTE_SUCCESS)
                {
                    NetworkSystem.UserData.UpdateRankData(rp.msg);
                }
                callback(rp.rs);
            }
            else
            {
                callback(Code.EXECUTE_FAIL);
            }
        }
    }

    public void RequestMMROpponent(apicallback<int> callback)
    {
        StartCoroutine(_RequestMMROpponent(NetworkSystem.UserData.connectData.uid, callback));
    }

    IEnumerator _RequestMMROpponent(int uid, apicallback<int> callback)
    {
        yield return Utils.Yielder.GetTimeYielder(0.2f);

        WWWForm form = new WWWForm();
        form.AddField("act", "data");
        form.AddField("type", "mmr");
        form.AddField("uid", uid);

        using (WWW w = new WWW(API.CONNECTION, form))
        {
            yield return w;
            if (string.IsNullOrEmpty(w.error))
            {
                Response rp = JsonUtility.FromJson<Response>(w.text);

                // The nested JSON is decoded into MMROpponentData, replacing oppData only on
                // EXECUTE_SUCCESS.
                if (rp.rs == Code.EXECUTE_SUCCESS)
                {
                    NetworkSystem.UserData.UpdateMMROpponent(rp.msg);
                }
                callback(rp.rs);
            }
            else
            {
                callback(Code.EXECUTE_FAIL);
            }
        }
    }

    /// <summary>
    /// Reports through a two-value callback: true with the decoded combat record on
    /// EXECUTE_SUCCESS, otherwise false with null, including when the request itself fails.
    /// </summary>
    public void RequestMMRMatch(int oppId, apicallback<bool, LeaderboardCombatJSON> callback)
    {
        StartCoroutine(_RequestMMRMatch(NetworkSystem.UserData.connectData.uid, oppId, callback));
    }

    IEnumerator _RequestMMRMatch(int hid, int opid,  apicallback<bool,LeaderboardCombatJSON> callback)
    {
        yield return Utils.Yielder.GetTimeYielder(0.2f);

        WWWForm form = new WWWForm();
        form.AddField("act", "match");
        form.AddField("type", "mmr");
        form.AddField("uid", hid);
        form.AddField("opid", opid);

        Debug.LogFormat("HID : {0} - OPID : {1}", hid, opid);

        using (WWW w = new WWW(API.CONNECTION, form))
        {
            yield return w;
            if (string.IsNullOrEmpty(w.error))
            {
                Response rp = JsonUtility.FromJson<Response>(w.text);
                LeaderboardCombatJSON combat = null;
                bool report = false;
                if (rp.rs == Code.EXECUTE_SUCCESS)
                {
                    combat = JsonUtility.FromJson<LeaderboardCombatJSON>(rp.msg);
                    report = true;
                }
                callback(report, combat);
                HelperSystem.Log.LogNormal("full report " + w.text);
            }
            else
            {
                HelperSystem.Log.LogNormal("error " + w.error);
                callback(false,null);
            }
        }
    }

    public void UploadHeroData(apicallback<int> callback)
    {
        StartCoroutine(_UploadHeroData(callback));
    }

    /// <summary>
    /// Unlike the other requests, the uid, level and inventory are read after the 0.2 second pause,
    /// so changes made during it are included in the upload.
    /// </summary>
    IEnumerator _UploadHeroData(apicallback<int> callback)
    {
        Debug.Log("Upload hero data");
        yield return Utils.Yielder.GetTimeYielder(0.2f);

        WWWForm form = new WWWForm();
        form.AddField("act", "updata");
        form.AddField("type", "hdata");
        form.AddField("uid", NetworkSystem.UserData.connectData.uid);
        form.AddField("lvl", GameSystem.gameData.level);
        // The inventory travels as the '|' separated string from
        // InventorySerializer.SerializeInventory, one segment per equipment slot.
        form.AddField("inv", NetworkSystem.InventorySerializer.SerializeInventory(GameSystem.gameData.Inventory));
        using (WWW w = new WWW(API.CONNECTION, form))
        {
            yield return w;
            if (string.IsNullOrEmpty(w.error))
            {
                Response rp = JsonUtility.FromJson<Response>(w.text);
                Debug.Log(rp.rs);
                // The server's code is passed on as it is; no local data changes after an upload.
                callback(rp.rs);
            }
            else
            {
                callback(Code.EXECUTE_FAIL);
            }
        }
    }

    /// <summary>
    /// CONNECTION_ERROR is produced locally when the request itself fails, while the 1001 to 1009
    /// values are compared against the rs field sent by the server.
    /// </summary>
    public class Code
    {
        public const int CONNECTION_ERROR = -1;
        public const int CONNECT_DB_FAILED = 1001;
        public const int REGISTER_USER_EXIST = 1002;
        public const int REGISTER_SUCCESS = 1003;
        public const int REGISTER_FAILED = 1004;
        public const int LOGIN_SUCCESS = 1005;
        public const int LOGIN_FAIL = 1006;
        public const int EXECUTE_SUCCESS = 1007;
        public const int EXECUTE_FAIL = 1008;
        public const int REFUSE_ACTION = 1009;
    }

    /// <summary>
    /// Shape of every reply from the connection endpoint; JsonUtility fills only these public
    /// fields, so a reply without rs leaves it 0, which matches no Code value.
    /// </summary>
    [System.Serializable]
    class Response
    {
        public int rs;
        public string msg;
    }

    /// <summary>
    /// Both URLs are built once, when the class is first used, from the GAME_SERVER environment
    /// variable or the built-in fallback host, so changing the variable later has no effect.
    /// </summary>
    class API
    {
        public static readonly string CHECK_AVAIL = (System.Environment.GetEnvironmentVariable("GAME_SERVER") ?? "https://203.0.113.10") + "/grindingquest/services/api/ping.php";
        public static readonly string CONNECTION = (System.Environment.GetEnvironmentVariable("GAME_SERVER") ?? "https://203.0.113.10") + "/grindingquest/connection.php";
    }
}
