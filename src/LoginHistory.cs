/*
 * Singleton list of account names, most recent first, saved as JSON under the name History. On
 * first access it loads the saved list, or starts an empty one. It then matches the list against
 * the files in the account directory: names without a file are dropped and unlisted files are
 * added. SetInfo moves an account to the front and saves.
 */
using LitJson;
using System;
using System.Collections.Generic;
using System.IO;

public class LoginHistory {
    private static LoginHistory instance;

    private const string oldFileName = "History";

    public List<string> accounts = new List<string>();

    public static LoginHistory Instance() {
        if (instance == null) {
            //compatible
            instance = GameSaveLoadMng.loadStringFromFile<LoginHistory>(oldFileName);
            if (instance == null)
                instance = new LoginHistory();

            instance.LoadAccounts();
        }
        return instance;
    }

    public string GetInfo() {
        if (accounts.Count > 0) {
            return accounts[0];
        }
        return string.Empty;
    }

    //以account目录作为数据依据
    void LoadAccounts() {
        string path = GameSaveLoadMng.getSavePath(Utility.GetAccountPath(string.Empty));
        if (Directory.Exists(path)) {
            DirectoryInfo di = new DirectoryInfo(path);
            System.IO.FileInfo[] filelist = di.GetFiles();

            for (int i = 0; i < accounts.Count; i++) {
                int j = 0;
                for (; j < filelist.Length; j++) {
                    string name = filelist[j].Name;
                    if (name == accounts[i]) {
                        break;
                    }
                }

                if (j == filelist.Length) {
                    // Stepping i back keeps the element that shifts into this slot from being
                    // skipped.
                    accounts.Remove(accounts[i]);
                    i--;
                }
            }

            // Files not yet listed are added at the end, in the order GetFiles returns them.
            for (int i = 0; i < filelist.Length; i++) {
                string name = filelist[i].Name;
                if (!accounts.Contains(name)) {
                    accounts.Add(name);
                }
            }
        }
    }

    public void SetInfo(string account) {
        if (accounts.Contains(account)) {
            accounts.Remove(account);
        }
        // Removing first and then inserting at index 0 keeps each name once and puts the latest
        // login first.
        accounts.Insert(0, account);
        save();
    }

    private void save() {
        GameSaveLoadMng.saveStringToFile(this.ToString(), oldFileName);
    }

    public override string ToString() {
        return JsonMapper.ToJson(this);
    }
}
