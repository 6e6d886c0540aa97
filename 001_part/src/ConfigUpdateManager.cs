/*
 * Keeps downloadable config files in step with a remote update list and installs them in groups.
 * Initialize reads the expected config version from game data, loads the saved list and the
 * default list, and, unless the saved list already matches, starts loadNewConfig to fetch and
 * merge the remote list. compare then decides for each entry whether to delete its downloaded
 * copies, download it through updateConfig, or install a copy that was already downloaded.
 * Downloads are written to a temporary path, and CheckUpdateResult moves them into place only once
 * every member of a group is downloaded. Each item tracks three numbers: version (listed),
 * downloadVer (written to the temporary path) and localVer (installed).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

	public class ConfigUpdateManager : MonoBehaviour
    {
		private Dictionary<string, UpdateItem> items;
    	/// <summary>
    	/// Working update list, persisted under defaultFileName after each download and install, so
    	/// a restart can resume where it stopped.
    	/// </summary>
    	private UpdateInfo mLastUpdateInfo;

        /// <summary>
        /// Set in Awake; the last instance to wake wins.
        /// </summary>
        public static ConfigUpdateManager instance;
        /// <summary>
        /// Version of the saved list as read in Initialize, or 0 when nothing was saved.
        /// </summary>
        private int curVer = 0;

        /// <summary>
        /// Initialize appends newVer to this, so each config version uses its own list name.
        /// </summary>
        public string defaultFileName = "updateConfig";

        /// <summary>
        /// Initialize appends the app id and a slash to this static root, so it must run once per
        /// process or the segment repeats.
        /// </summary>
        private static string UPDATE_FIEL_URL_ROOT="http://center.example/u3d/";


        /// <summary>
        /// Tag passed to saveVersion after compare; it is joined to KEY_VERSION to form the stored
        /// key.
        /// </summary>
        private const string KEY_CONFIG_VERSION = "_c_v_k_";

        /// <summary>
        /// Default list entries keyed by fileName, used by compare to drop downloads that match the
        /// default version.
        /// </summary>
        private Dictionary<string, UpdateItem> mDefaultItemsMap = new Dictionary<string, UpdateItem>();

        /// <summary>
        /// Groups keyed by groupId; a later group with the same id replaces the earlier one.
        /// </summary>
        private Dictionary<int, UpdeteGroup> mGroups = new Dictionary<int, UpdeteGroup>();

        /// <summary>
        /// Update items keyed by id, rebuilt in loadNewConfig and used to resolve group member ids.
        /// </summary>
        private Dictionary<int, UpdateItem> mUpdateItems = new Dictionary<int, UpdateItem>();


        /// <summary>
        /// Config version from game data; 0 or less means no update check is started.
        /// </summary>
        private int newVer = 0;

        private const string KEY_VERSION = "_key_v_";


        private void Awake()
        {
            instance = this;

            // Keeps this component alive across scene loads so running download coroutines are not
            // cut off.
            DontDestroyOnLoad(base.gameObject);
        }

        private bool checkLocalFileIsNew()
        {
            bool flag = false;
            if (mLastUpdateInfo != null && mLastUpdateInfo.items != null && mLastUpdateInfo.items.Count> 0 )
            {
                // When the expected version is newer, the saved states are left as they are for
                // the fresh list to override.
                if (curVer < newVer)
                {
                    return flag;
                }
                int num = mLastUpdateInfo.items.Count;
                for (int i = 0; i < num; i++)
                {
                    UpdateItem item = mLastUpdateInfo.items[i];
                    string filePath = PathConfig.getFilePath(item.type, item.fileName, true);
                    // An entry counts as installed only if its installed version matches the
                    // listed one and its final file exists.
                    if ((item.version != item.localVer) || !File.Exists(filePath))
                    {
                        // Resetting both counters makes compare see version != localVer and
                        // downloadVer != version, so the entry is downloaded again.
                        item.downloadVer = item.localVer = 0;
                        flag = false;
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// Installs every group whose members are all downloaded, then installs the item alone if
        /// it was not seen in any group walk. For example, if group 2 holds ids 1 and 2 and only
        /// item 1 is downloaded, the walk stops at index 1, so nothing in that group is installed.
        /// When item 2 arrives, both items are reloaded.
        /// </summary>
        private void CheckUpdateResult(UpdateItem item)
        {
            bool flag = false;
            List<int> list = new List<int>();
            foreach (int key in mGroups.Keys)
            {
                UpdeteGroup group = mGroups[key];
                if ((group != null) && (group.groupIds != null))
                {
                    int count = group.groupIds.Count;
                    int index = 0;
                    while (index < count)
                    {
                        // Every group member id must be a key of mUpdateItems, or this lookup
                        // throws KeyNotFoundException.
                        UpdateItem item2 = mUpdateItems[group.groupIds[index]];
                        if (item2.id == item.id)
                        {
                            flag = true;
                        }
                        if (item2.downloadVer == item2.version)
                        {
                            Log.e("该文件已经更新 -- " + item2.fileName);
                        }
                        else
                        {
                            Log.e("有关联文件没有下载完成 -- " + item2.fileName);
                            // Stopping early leaves index < count, so the group is not added to
                            // the list of completed groups.
                            break;
                        }
                        index++;
                    }
                    if (index >= count)
                    {
                        list.Add(key);
                    }
                }
            }
            int num3 = list.Count;
            for (int i = 0; i < num3; i++)
            {
                UpdeteGroup group2 = mGroups[list[i]];
                int num5 = group2.groupIds.Count;
                for (int j = 0; j < num5; j++)
                {
                    UpdateItem item3 = mUpdateItems[group2.groupIds[j]];
                    // An item that sits in several completed groups is reloaded only once, because
                    // TryReloadConfig sets localVer before the second call.
                    TryReloadConfig(item3);
                }
            }
            if (!flag)
            {
                TryReloadConfig(item);
            }
        }

        /// <summary>
        /// Applies the merged list entry by entry, then records newVer as the handled config
        /// version. Any exception ends the pass and is only logged.
        /// </summary>
        private void compare()
        {

            try
            {
                if (mLastUpdateInfo != null && mLastUpdateInfo.items != null  && mLastUpdateInfo.items.Count >0)
                {
                    int num1 = mLastUpdateInfo.items.Count;
                    for (int i = 0; i < num1; i++)
                    {
                        UpdateItem new_info = mLastUpdateInfo.items[i];
                        if (mDefaultItemsMap.ContainsKey(new_info.fileName))
                        {
                            UpdateItem item2 = mDefaultItemsMap[new_info.fileName];
                            // When the remote version equals the default version, the default
                            // suffices, so both downloaded copies are removed. An entry whose
                            // version differs from the default falls through to the normal checks.
                            if ((item2 != null) && (item2.version == new_info.version))
                            {
                                deleteFile(new_info);
                                continue;
                            }
                        }
                        else if (new_info.localVer < 0)
                        {
                            deleteFile(new_info);
                            continue;
                        }
                        if (new_info.version != new_info.localVer)
                        {
                            // The file is already in the temporary path from an earlier run, so
                            // only the install step is repeated.
                            if (new_info.downloadVer == new_info.version)
                            {
                                CheckUpdateResult(new_info);
                                Log.d("config has already download but not copy : " + new_info.fileName + " __" + new_info.version + "__" + new_info.localVer);
                            }
                            else
                            {
                                Log.d("update config : " + new_info.fileName + " __" + new_info.version + "__" + new_info.localVer);
                                StartCoroutine(updateConfig(new_info));
                            }
                        }
                        else if (!isExternalFileExist(new_info))
                        {
                            Log.d("file not exist and download it");
                            new_info.localVer = 0;
                            StartCoroutine(updateConfig(new_info));
                        }
                    }
                }
                saveVersion(newVer, KEY_CONFIG_VERSION);
            }
            catch (Exception exception)
            {
                Log.d("error:" + exception.StackTrace);
            }
        }

		/// <summary>
		/// Writes a sample list named updateConfigV with two groups, {1} and {1, 2}, and two blank
		/// items. It relies on UpdeteGroup creating its groupIds list when constructed.
		/// </summary>
		public static void CreateDefaultConfig()
        {
        UpdateInfo new_info = new UpdateInfo();
            new_info.version = 1;
            new_info.groups = new List<UpdeteGroup>();
            UpdeteGroup group = new UpdeteGroup();
            group.groupId = 1;
            UpdeteGroup item = group;
            item.groupIds.Add(1);
            new_info.groups.Add(item);

            item = new UpdeteGroup();
            item.groupId = 2;
            item.groupIds.Add(1);
            item.groupIds.Add(2);
            new_info.groups.Add(item);
            new_info.items = new List<UpdateItem>();
            new_info.items.Add(new UpdateItem());
            new_info.items.Add(new UpdateItem());

 	        FileUtil.writeConfigToFile<UpdateInfo>("updateConfigV", new_info,false);
	    }

        /// <summary>
        /// Accepts only non-empty relative names without invalid path characters or '..' segments.
        /// For example, 'ui/a.xml' passes, while '../a.xml', 'a/../../b' and rooted paths fail.
        /// Both '/' and '\' count as separators.
        /// </summary>
        private static bool isRelativeFileName(string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || fileName.IndexOfAny(Path.GetInvalidPathChars()) >= 0 || Path.IsPathRooted(fileName))
            {
                return false;
            }
            foreach (string part in fileName.Split('/', '\\'))
            {
                if (part == "..")
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Removes both the temporary and the final copy of an item. Names that fail
        /// isRelativeFileName are only logged.
        /// </summary>
        private void deleteFile(UpdateItem item)
        {
            if (!isRelativeFileName(item.fileName))
            {
                Log.d("invalid config file name " + item.fileName);
                return;
            }
            string updateFileRootPath = getUpdateFileRootPath(item.type, item.fileName, true,true);
            if (File.Exists(updateFileRootPath))
            {
                File.Delete(updateFileRootPath);
                Log.d("delete update temp config file " + item.fileName);
            }
            updateFileRootPath = getUpdateFileRootPath(item.type, item.fileName, true,false);
            if (File.Exists(updateFileRootPath))
            {
                File.Delete(updateFileRootPath);
                Log.d("delete update config file " + item.fileName);
            }
        }

        private int getCurVersion(string tag)
        {
            int result = 0;
            // The key and the stored value both go through MD5Code.Encode, and the value is
            // decoded back. A missing entry yields the encoded "0", and text that cannot be parsed
            // leaves the result at 0.
            int.TryParse(MD5Code.Decode(PlayerUtils.GetString(MD5Code.Encode(KEY_VERSION + tag), MD5Code.Encode("0"))), out result);

            return result;
        }

        /// <summary>
        /// isTmp takes priority: the temporary path ignores external.
        /// </summary>
        public string getUpdateFileRootPath(ConfigType type, string fileName,bool external,bool isTmp)
        {
            if(isTmp){
                return PathConfig.getTmpFilePath(type, fileName);
            }
            return PathConfig.getFilePath(type, fileName,external);
        }

        /// <summary>
        /// Must run after GameDataManager has the app id and config version. For example, a config
        /// version of 7 makes the list name updateConfig7.
        /// </summary>
        public void Initialize()
        {
            UPDATE_FIEL_URL_ROOT = UPDATE_FIEL_URL_ROOT + GameDataManager.getVali (G_DataType.GAME_APP_ID, false) + "/";
            

            Log.d("ConfigUpdateManager Initialize");

            newVer = GameDataManager.getVali(G_DataType.CONFIG_VERSION, false);
       	              defaultFileName += newVer;
            // Loads the saved list into mLastUpdateInfo, passing false as the last argument,
            // unlike loadDefaultConfig.
            Log.d(defaultFileName+" new config load result: _isNewVerResDirty_" + FileUtil.loadConfig<UpdateInfo>(defaultFileName, ref mLastUpdateInfo,null,false));
            try
            {
                if (mLastUpdateInfo != null )
                {
                    curVer = mLastUpdateInfo.version;
                }
                else
                {
                    curVer = 0;
                }
                // The default map must be filled before compare runs from loadNewConfig.
                loadDefaultConfig();
                if (((newVer > 0)) && !checkLocalFileIsNew())
                {
                    StartCoroutine(loadNewConfig());
                }
            }
            catch (Exception exception)
            {
                Log.e(exception);
            }
         }

        private bool isExternalFileExist(UpdateItem item)
        {
            if (item != null)
            {
                string str = "";
                // Only XML and IMAGE entries resolve a final path here.
                switch (item.type)
                {
                    case ConfigType.XML:
                        str = getUpdateFileRootPath(item.type, item.fileName,true,false);
                        break;

                    case ConfigType.IMAGE:
                        str = getUpdateFileRootPath(item.type, item.fileName,true,false);
                        break;
                }
                return File.Exists(str);
            }
            return false;
        }


        /// <summary>
        /// Fills mDefaultItemsMap from the list loaded with the last loadConfig argument set to
        /// true. A repeated fileName makes Add throw, and Initialize catches it.
        /// </summary>
        private void loadDefaultConfig()
        {
            UpdateInfo info = new UpdateInfo();

            FileUtil.loadConfig<UpdateInfo>(defaultFileName,  ref info,null,true);
            Log.d("on new old load result: " + info.version);
            if ((info != null) && (info.items != null) && (info.items.Count > 0))
            {
                int num = info.items.Count;
                for (int i = 0; i < num; i++)
                {
                    UpdateItem item = info.items[i];
                    mDefaultItemsMap.Add(item.fileName, item);
                }
            }
         }


        /// <summary>
        /// Fetches the remote list unless the saved list is non-empty and already at newVer, then
        /// rebuilds the lookups and runs compare. A failed request skips the rebuild and compare.
        /// </summary>
        private IEnumerator loadNewConfig()
        {
            bool failed = false;
            if (!(( mLastUpdateInfo != null ) && (mLastUpdateInfo.items != null) && (mLastUpdateInfo.items.Count > 0 ) && (curVer == newVer)))
            {
                UpdateInfo info = new UpdateInfo();
                string url = UPDATE_FIEL_URL_ROOT + defaultFileName + ".xml";
                WWW request = new WWW(url);

                yield return request;
                if (!string.IsNullOrEmpty(request.error))
                {
                    Log.e("check update list error == " + request.error);
                    failed = true;
                }
                else
                {
                    LTool.OpenSerializedInfoByContent<UpdateInfo>(request.text, ref info);
                    if ((info != null) && (info.items != null) && (info.items.Count > 0))
                    {
                        if (mLastUpdateInfo == null)
                        {
                            this.mLastUpdateInfo = new UpdateInfo();
                            this.mLastUpdateInfo.version = 0;
                            this.mLastUpdateInfo.version = info.version;
                        }
                        // Remote groups always replace the saved ones.
                        mLastUpdateInfo.groups = info.groups;
                        Dictionary<string, UpdateItem> dictionary = new Dictionary<string, UpdateItem>();
                        Dictionary<string, UpdateItem> dictionary2 = new Dictionary<string, UpdateItem>();
                        if (this.mLastUpdateInfo.items == null)
                        {
                            this.mLastUpdateInfo.items = new List<UpdateItem>();
                        }
                        else
                        {
                            int count = this.mLastUpdateInfo.items.Count;
                            for (int i = 0; i < count; i++)
                            {
                                UpdateItem item = this.mLastUpdateInfo.items[i];
                                // Add throws on a repeated fileName, so the saved list must have
                                // unique names, and so must the remote list below.
                                dictionary.Add(item.fileName, item);
                            }
                        }
                        int num3 = info.items.Count;
                        for (int j = 0; j < num3; j++)
                        {
                            UpdateItem item2 = info.items[j];
                            dictionary2.Add(item2.fileName, item2);
                        }
                        foreach (string current in dictionary2.Keys)
                        {
                            UpdateItem new_info = dictionary2[current];
                            if (dictionary.ContainsKey(current))
                            {
                                UpdateItem item5 = dictionary[current];
                                // Known entries take only the new listed version and keep their
                                // localVer and downloadVer. For example, an entry saved as version
                                // 3 with localVer 3 becomes version 4 with localVer 3, which
                                // compare then treats as outdated.
                                item5.version = new_info.version;
                            }
                            else
                            {
                                // New entries start as not installed, so compare downloads them.
                                new_info.localVer = 0;
                                this.mLastUpdateInfo.items.Add(new_info);
                            }
                        }
                    }
                }
            }
            if (!failed && (((mLastUpdateInfo != null) && (mLastUpdateInfo.items != null)) && (mLastUpdateInfo.items.Count > 0)))
            {
				int num5 = mLastUpdateInfo.items.Count;
                mUpdateItems.Clear();
                for (int i = 0; i < num5; i++)
                {
					UpdateItem item3 = mLastUpdateInfo.items[i];
                    // Init runs before the id is read, so the id key below is taken after Init.
                    item3.Init();
                    mUpdateItems.Add(item3.id, item3);
                }
                if ((((mLastUpdateInfo.groups != null)) && (mLastUpdateInfo.groups.Count > 0)))
                {
					int num7 = mLastUpdateInfo.groups.Count;
                    for (int i = 0; i < num7; i++)
                    {
						UpdeteGroup item4 = mLastUpdateInfo.groups[i];
                        if (!this.mGroups.ContainsKey(item4.groupId))
                        {
                            // Adds the key so the assignment below works both for new ids and for
                            // ids that already exist.
                            this.mGroups.Add(item4.groupId, null);
                        }
                        this.mGroups[item4.groupId] = item4;
                    }
                }
                compare();
            }
            yield break;
        }


        private void ReloadFile(UpdateItem item)
        {
            try
            {
                if (!isRelativeFileName(item.fileName))
                {
                    Log.e(item.fileName + "  ReloadFile Error : ");
                    return;
                }
                string sourcePath = PathConfig.getTmpFilePath(item.type, item.fileName);
                string targetPath = PathConfig.getFilePath(item.type, item.fileName,true);
                FileUtil.MoveFile(sourcePath, targetPath);
                FileUtil.ReloadConfig(item.fileName);
            }
            catch (Exception)
            {
                Log.e(item.fileName + "  ReloadFile Error : ");
            }
        }

        private void saveVersion(int version, string tag)
        {
            PlayerUtils.Save(MD5Code.Encode(KEY_VERSION + tag), MD5Code.Encode(version.ToString()));
        }

        private void Start()
        {
        }

        /// <summary>
        /// Installs an item only when it is downloaded but not yet installed. localVer is set and
        /// saved before the file is moved, so the saved list records the install even if ReloadFile
        /// fails.
        /// </summary>
        private void TryReloadConfig(UpdateItem item)
        {
            if ((item.version != item.localVer) && (item.version == item.downloadVer))
            {
                item.localVer = item.version;
                FileUtil.writeConfigToFile<UpdateInfo>(defaultFileName, mLastUpdateInfo, true);
                Log.e("文件更新完成--" + item.fileName);
                ReloadFile(item);
            }
        }

        /// <summary>
        /// Downloads one item into its temporary path, marks it as downloaded, saves the list and
        /// tries to install its groups.
        /// </summary>
        private IEnumerator updateConfig(UpdateItem item)
        {
			Log.d("更新配置=="+item.fileName);
            if (!isRelativeFileName(item.fileName))
            {
                Log.d("invalid config file name " + item.fileName + "___" + item.url);
                yield break;
            }
            WWW request = new WWW(item.url);
            yield return request;
            // The double negation reduces to: no error, a non-null request and non-null text.
            if (!(!(string.IsNullOrEmpty(request.error) && (request != null) && (request.text != null))))
            {
                try
                {
                    byte[] buffer;
                    string updateFileRootPath = "";
                    FileUtil.makesureFileExist(PathConfig.getDirPath(item.type),true);
                    // This also deletes the final copy, so until the install only the new
                    // temporary file exists.
                    this.deleteFile(item);
                    switch (item.type)
                    {
                        case ConfigType.XML:
                			updateFileRootPath = this.getUpdateFileRootPath(item.type, item.fileName,true,true);
							FileUtil.makesureFileExist(updateFileRootPath,false);
                            // XML and PREFAB are stored as the raw response bytes; IMAGE is
                            // decoded as a texture and re-encoded as PNG.
                            FileUtil.writeToFile(request.bytes, updateFileRootPath);
                            break;
                        case ConfigType.PREFAB:
                            try
                            {
                       			updateFileRootPath = this.getUpdateFileRootPath(item.type, item.fileName,true,true);
								FileUtil.makesureFileExist(updateFileRootPath,false);
                                buffer = request.bytes;
                                File.WriteAllBytes(updateFileRootPath, buffer);
                            }
                            catch (Exception exception)
                            {
                                Log.d("download assetbounds erro : " + exception.Message);
                            }
                            break;

                        case ConfigType.IMAGE:
                            try
                            {
                       			updateFileRootPath = this.getUpdateFileRootPath(item.type, item.fileName,true,true);
								FileUtil.makesureFileExist(updateFileRootPath,false);
                                buffer = request.texture.EncodeToPNG();
                                File.WriteAllBytes(updateFileRootPath, buffer);
                            }
                            catch (Exception exception2)
                            {
                                Log.d("download img erro : " + exception2.Message);
                            }
                            break;
                    }
					item.downloadVer = item.version;
                    // Saving downloadVer lets a restart see "downloaded but not installed" and go
                    // straight to CheckUpdateResult.
                    FileUtil.writeConfigToFile<UpdateInfo>(this.defaultFileName, this.mLastUpdateInfo,true);
                    CheckUpdateResult(item);
                }
                catch (Exception exception3)
                {
                    Log.d("UPDATE ERROR : " + exception3.StackTrace + "__" + item.url);
                }
                yield break;
            }
            Log.d("download error " + request.error + "___" + item.url);
        }
    }
