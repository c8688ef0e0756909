/*
 * Keeps a thumbnail and an on/off power state for each camera ID, refreshed by one background
 * polling task per camera address. SetIpList takes the current table of camera IDs to settings
 * rows. It starts a task for each new address that has a full row, cancels tasks whose address is
 * gone or whose login or password changed, and drops cached entries for IDs that are no longer
 * listed. Each task loops about every three seconds: it loads stored thumbnails from the database
 * for rows of type "3" or "4", and it fetches a live snapshot over HTTP for the other rows at that
 * address. Results are scaled to 320x180 and written into imageList and powerStateList, which
 * GetSnapshot, GetPowerState and GetEnableID read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Fleck;
using TrackingControl.Common;
using TrackingControl.Common.Helper;

namespace TrackingControl
{
    public class SnapshotControl
    {
        #region variable
        /// <summary>
        /// Positions of the fields inside each ArrayList row of the settings table; INDEX_MAX is
        /// the exact field count a row must have before SetIpList starts a task for it.
        /// </summary>
        private enum INFO_LIST
        {
            INDEX_ADDRESS = 0,
            INDEX_PORT = 1,
            INDEX_LOGIN = 2,
            INDEX_PASSWORD = 3,
            CAMERA_TYPE = 4,
            SUB_IP_ADDRESS = 5,
            INDEX_MAX = 6
        }
        /// <summary>
        /// 送信制御リスト
        /// </summary>
        private Dictionary<ushort, ArrayList> ipList;
        /// <summary>
        /// イメージファイルリスト
        /// </summary>
        private Dictionary<ushort, Bitmap> imageList;
        /// <summary>
        /// 電源状態リスト
        /// </summary>
        private Dictionary<ushort, string> powerStateList;
        /// <summary>
        /// タスク用リスト
        /// </summary>
        private Dictionary<string, CancellationTokenSource> taskControl;
        #endregion

        #region constructor/destructor
        /// <summary>
        /// Initializes a new instance of the <see cref="SnapshotControl" /> class.
        /// </summary>
        public SnapshotControl()
        {
            // The three per-camera maps are keyed by camera ID, but taskControl is keyed by
            // address, so several IDs sharing one address share one polling task.
            this.ipList = new Dictionary<ushort, ArrayList>();
            this.imageList = new Dictionary<ushort, Bitmap>();
            this.powerStateList = new Dictionary<ushort, string>();
            this.taskControl = new Dictionary<string, CancellationTokenSource>();
        }
        #endregion

        #region private method

        /// <summary>
        /// 現在取得しているIPアドレスをタスクから検索する
        /// </summary>
        /// <param name="ip">IP</param>
        /// <param name="list">リスト</param>
        /// <returns>ID</returns>
        private ushort[] getCameraID(string ip, Dictionary<ushort, ArrayList> list)
        {
            // Collects every ID whose row has this address, skipping rows of type "3" or "4"
            // because the single-argument setCameraImage fills those from the database. Example:
            // IDs 1 and 2 at the same address with types "1" and "3" give [1]; no match gives an
            // empty array.
            ArrayList id = new ArrayList();

            foreach (KeyValuePair<ushort, ArrayList> kvp in list)
            {
                if (kvp.Value[(int)INFO_LIST.INDEX_ADDRESS].ToString() == ip)
                {
                    if(kvp.Value[(int)INFO_LIST.CAMERA_TYPE].ToString() != "3" && kvp.Value[(int)INFO_LIST.CAMERA_TYPE].ToString() != "4")
                    {
                        id.Add(kvp.Key);
                    }
                }
            }
            // The conversion works because the keys were added as boxed ushort values.
            return (ushort[])id.ToArray(typeof(ushort));
        }
        
        /// <summary>
        /// 画像をリストに設定
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="image">視像</param>
        private void setImageList(ushort[] id, Bitmap image)
        {
            // One bitmap is built per call and the same instance is stored for every ID passed in,
            // so IDs at one address share a thumbnail object.
            Bitmap thumbnail = new Bitmap(320, 180);

            // Drawing is serialized on the shared graphics lock; a null image draws the shared OFF
            // placeholder, which is locked on its own because other code can draw it at the same
            // time.
            lock (CommonValue.LockGraphics)
            using (Graphics g = Graphics.FromImage(thumbnail))
            {
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

                if (image != null)
                {
                    g.DrawImage(image, 0, 0, 320, 180);
                }
                else
                {
                    lock (CommonValue.ThumbnailOFF)
                    {
                        g.DrawImage(CommonValue.ThumbnailOFF, 0, 0, 320, 180);
                    }
                }
            }

            // The lock is taken per entry on the same map object that SetIpList locks while
            // pruning stale IDs.
            for (int i = 0; i < id.Length; i++)
            {
                lock (imageList)
                {
                    if (!imageList.ContainsKey(id[i]))
                    {
                        imageList.Add(id[i], thumbnail);
                    }
                    else
                    {
                        imageList[id[i]] = thumbnail;
                    }
                }
            }
        }

        /// <summary>
        /// 電源状態をリストに設定する
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="powerState">電源状態</param>
        private void setPowerStateList(ushort[] id, string powerState)
        {
            // Same add-or-replace pattern as setImageList, with the state stored as the string
            // "on" or "off".
            for (int i = 0; i < id.Length; i++)
            {
                lock (powerStateList)
                {
                    if (!powerStateList.ContainsKey(id[i]))
                    {
                        powerStateList.Add(id[i], powerState);
                    }
                    else
                    {
                        powerStateList[id[i]] = powerState;
                    }
                }
            }
        }
        #endregion

        #region method
        /// <summary>
        /// 送信IPリストを作成
        /// </summary>
        /// <param name="list">IPリスト</param>
        public void SetIpList(Dictionary<ushort, ArrayList> list)
        {
            // Maps each new ID to its address only so the stop loop below can ask whether an
            // address is still present.
            Dictionary<ushort, string> newIpList = new Dictionary<ushort, string>();

            foreach (KeyValuePair<ushort, ArrayList> kvp in list)
            {
                // Tasks are keyed by address, so a second ID at an address that is already polled
                // starts nothing; rows without exactly six fields still go into newIpList but get
                // no task.
                if (!this.taskControl.ContainsKey(kvp.Value[(int)INFO_LIST.INDEX_ADDRESS].ToString()))
                {
                    if (kvp.Value.Count == (int)INFO_LIST.INDEX_MAX)
                    {
                        this.startTask(
                            kvp.Value[(int)INFO_LIST.INDEX_ADDRESS].ToString(), 
                            kvp.Value[(int)INFO_LIST.INDEX_PORT].ToString(),
                            kvp.Value[(int)INFO_LIST.INDEX_LOGIN].ToString(),
                            kvp.Value[(int)INFO_LIST.INDEX_PASSWORD].ToString(),
                            kvp.Value[(int)INFO_LIST.CAMERA_TYPE].ToString(),
                            kvp.Value[(int)INFO_LIST.SUB_IP_ADDRESS].ToString()
                            );
                    }
                }
                newIpList.Add(kvp.Key, kvp.Value[(int)INFO_LIST.INDEX_ADDRESS].ToString());
            }

            //不要タスクをストップさせる
            foreach (KeyValuePair<ushort, ArrayList> kvp in this.ipList)
            {
                if (!newIpList.ContainsValue(kvp.Value[(int)INFO_LIST.INDEX_ADDRESS].ToString()))
                {
                    this.stopTask(kvp.Value[(int)INFO_LIST.INDEX_ADDRESS].ToString());
                }
                else
                {
                    // When the address stays, a changed login or password cancels its task. The
                    // first loop skipped it because its entry still existed, so it is not
                    // restarted here; the task's continuation removes the entry, and a later
                    // SetIpList call starts a fresh task with the new credentials.
                    foreach (KeyValuePair<ushort, ArrayList> new_kvp in list)
                    {
                        if (kvp.Value[(int)INFO_LIST.INDEX_ADDRESS].ToString().Equals(new_kvp.Value[(int)INFO_LIST.INDEX_ADDRESS].ToString()))
                        {
                            if (!kvp.Value[(int)INFO_LIST.INDEX_LOGIN].ToString().Equals(new_kvp.Value[(int)INFO_LIST.INDEX_LOGIN].ToString())
                                || !kvp.Value[(int)INFO_LIST.INDEX_PASSWORD].ToString().Equals(new_kvp.Value[(int)INFO_LIST.INDEX_PASSWORD].ToString()))
                            {
                                this.stopTask(kvp.Value[(int)INFO_LIST.INDEX_ADDRESS].ToString());
                            }
                        }
                    }
                }
            }

            // Swapped in after the start and stop decisions, so running tasks read the new rows
            // from their next pass. The caller's dictionary is stored by reference.
            this.ipList = list;

            //追加削除分の画像リストをクリアする
            ArrayList staleIds = new ArrayList();
            // Stale IDs are collected first and removed afterwards, since removing keys while
            // enumerating a Dictionary throws.
            lock (this.imageList)
            {
                foreach (KeyValuePair<ushort, Bitmap> kvp in this.imageList)
                {
                    if (!this.ipList.ContainsKey(kvp.Key))
                    {
                        staleIds.Add(kvp.Key);
                    }
                }
                foreach (ushort id in staleIds)
                {
                    this.imageList[id] = null;
                    this.imageList.Remove(id);
                }
            }

            // Same pruning for power states, using the newly stored ipList.
            staleIds = new ArrayList();
            lock (this.powerStateList)
            {
                foreach (KeyValuePair<ushort, string> kvp in this.powerStateList)
                {
                    if (!this.ipList.ContainsKey(kvp.Key))
                    {
                        staleIds.Add(kvp.Key);
                    }
                }
                foreach (ushort id in staleIds)
                {
                    this.powerStateList[id] = null;
                    this.powerStateList.Remove(id);
                }
            }
        }

        /// <summary>
        /// サムネイルを取得する
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns>視像</returns>
        public Bitmap GetSnapshot(ushort id)
        {
            // Returns the shared 320x180 thumbnail, or null when no polling pass has stored one
            // for this ID yet.
            if (this.imageList.ContainsKey(id))
            {
                return this.imageList[id];
            }
            return null;
        }

        /// <summary>
        /// 電源状態を取得する
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns>状態</returns>
        public string GetPowerState(ushort id)
        {
            // Returns "on", "off", or null when the ID has not been polled yet.
            if (this.powerStateList.ContainsKey(id))
            {
                return this.powerStateList[id];
            }
            return null;
        }

        /// <summary>
        /// サムネイルが取得されているカメラのみIDを抽出する
        /// </summary>
        /// <param name="list">IPリスト</param>
        /// <returns>ID</returns>
        public ushort[] GetEnableID(ushort[] list)
        {
            // Keeps the input order and keeps only IDs that already have a thumbnail. Example: [1,
            // 5, 7] with images stored for 1 and 7 gives [1, 7].
            ArrayList enabledIds = new ArrayList();
            for (int i = 0; i < list.Length; i++)
            {
                if (this.imageList.ContainsKey(list[i]))
                {
                    enabledIds.Add(list[i]);
                }
            }

            return (ushort[])enabledIds.ToArray(typeof(ushort));
        }
        #endregion

        #region private method

        /// <summary>
        /// サムネイル取得タスクを開始する
        /// </summary>
        /// <param name="ip">IP</param>
        private void startTask(string ip, string port, string account, string password, string cameraType, string subIpAddress)
        {
            // An empty address never gets a task.
            if (ip == "")
            {
                return;
            }

            // The check and the add share one lock, so two calls for the same address cannot both
            // create a task.
            lock (this.taskControl)
            {
                if (this.taskControl.ContainsKey(ip))
                {
                    return;
                }
                this.taskControl.Add(ip, new CancellationTokenSource());
            }

            // isSubTask carries the fetch mode between passes. 0 means no fetch has succeeded, so
            // the next pass tries a plain fetch and then a remote start. A success leaves it at 1
            // or 2, and a failed pass returns 0 and sends it back to the full attempt. A thrown
            // pass leaves it unchanged.
            Action<CancellationToken> taskProc = (cToken) =>
            {
                // カメラ通常ONの際は最初だけスナップショット成功するまで粘る
                int isSubTask = 0;
                FleckLog.Info(ip + ":start(normal)");
                // The token is read through the dictionary on each iteration, so the entry must
                // stay present until the continuation removes it.
                while (!this.taskControl[ip].Token.IsCancellationRequested)
                {
                    try
                    {
                        // Database-backed rows for this address are refreshed first; this return
                        // value is not used.
                        this.setCameraImage(ip);
                        isSubTask = this.setCameraImage(isSubTask, ip, port, account, password, cameraType, subIpAddress);

                        // Sets the polling interval to one pass about every 3 seconds. A pass that
                        // throws waits as long before it retries.
                        Thread.Sleep(3000);
                    }
                    catch (Exception ee)
                    {
                        CommonHelper.RecLog("Get snapshot error" + ip + ":" + ee.Message, (ushort)Log.LEVEL_ERROR);
                        Thread.Sleep(3000);
                    }
                }
                // If the last successful mode was remote, a stop request is sent as the loop
                // exits.
                if (isSubTask == 2)
                {
                    // リモートonにしていたカメラを、停止で、リモートoffにする
                    this.snapShotOperation(ip, port, false);
                }
            };
            // The continuation runs however the task ends, including cancellation before it
            // starts. It disposes the token source and removes the address entry so startTask can
            // poll that address again later.
            Task.Factory.StartNew(() => taskProc(this.taskControl[ip].Token), 
                this.taskControl[ip].Token).ContinueWith((t) => 
                {
                    this.taskControl[ip].Dispose();
                    this.taskControl[ip] = null;
                    lock (this.taskControl)
                    {
                        this.taskControl.Remove(ip);
                    }
                    FleckLog.Info(ip + ":end(normal)");
                });
        }

        /// <summary>
        /// サムネイル取得タスクを終了する
        /// </summary>
        /// <param name="ip">IP</param>
        private void stopTask(string ip)
        {
            // Only requests cancellation; the continuation in startTask removes the entry. An
            // address with no task makes the indexer throw, and that exception is logged instead
            // of propagated.
            if (ip == "")
            {
                return;
            }

            try
            {
                this.taskControl[ip].Cancel();
            }
            catch (Exception ee)
            {
                CommonHelper.RecLog("Stop snapshot error:" + ee.Message, (ushort)Log.LEVEL_ERROR);
            }
        }

        /// <summary>
        /// スナップショット取得とリストをセットする
        /// </summary>
        /// <param name="type">0.間欠動作 1.normal 2.remote</param>
        /// <param name="ip">IP</param>
        /// <param name="port">ポート</param>
        /// <param name="account">アカウント</param>
        /// <param name="password">パスワード</param>
        /// <param name="cameraType">カメラ機種</param>
        /// <param name="subIpAddress">サブIPアドレス</param>
        /// <returns></returns>
        private int setCameraImage(int type, string ip, string port, string account, string password, string cameraType, string subIpAddress)
        {
            // Type 0 tries a plain fetch and, if that fails, sends remote start and fetches in
            // remote mode. Types 1 and 2 fetch only in their own mode. The return value is the
            // mode that produced an image, or 0. Example: plain fetch fails, start succeeds,
            // remote fetch succeeds, so it returns 2 and the next pass goes straight to remote
            // fetch without sending start again.
            Bitmap snapshot;
            int retType = 0;
            const int CONST_NORMAL = 1;
            const int CONST_REMOTE = 2;

            switch (type)
            {
                case 0:                     // normal間欠
                    snapshot = this.fetchSnapshot(CONST_NORMAL, ip, port, account, password, cameraType, subIpAddress);
                    if (snapshot != null)
                    {
                        retType = CONST_NORMAL;
                    }
                    else
                    {
                        // stop-> Remote on で、スナップショット実行 -> Remote off
                        //リモートオン
                        if(this.snapShotOperation(ip, port, true))
                        {
                            snapshot = this.fetchSnapshot(CONST_REMOTE, ip, port, account, password, cameraType, subIpAddress);
                        }
                        // If remote start fails, snapshot is still null from the plain fetch and
                        // the method returns 0.
                        if (snapshot != null)
                        {
                            retType = CONST_REMOTE;
                        }
                    }
                    break;
                case CONST_NORMAL:                     // normal間欠
                    snapshot = this.fetchSnapshot(CONST_NORMAL, ip, port, account, password, cameraType, subIpAddress);
                    if (snapshot != null)
                    {
                        retType = CONST_NORMAL;
                    }
                    break;
                case CONST_REMOTE:                     // リモート間欠。 
                    snapshot = this.fetchSnapshot(CONST_REMOTE, ip, port, account, password, cameraType, subIpAddress);
                    if (snapshot != null)
                    {
                        retType = CONST_REMOTE;
                    }
                    break;
                default:
                    snapshot = null;
                    break;
            }
            // Every pass writes both maps, even on failure: a null snapshot stores the OFF
            // placeholder with state "off" for all non-database IDs at this address.
            this.setImageList(this.getCameraID(ip, this.ipList), snapshot);
            if (snapshot != null)
            {
                this.setPowerStateList(this.getCameraID(ip, this.ipList), "on");
            }
            else
            {
                this.setPowerStateList(this.getCameraID(ip, this.ipList), "off");
            }

            return retType;
        }

        /// <summary>
        /// Handles only rows of type "3" or "4" at this address. It looks up a stored thumbnail ID
        /// in the database; when one exists, that image is decoded into a bitmap, and otherwise the
        /// embedded OFF image is loaded. The returned 3 or 4 reflects only the last matching row.
        /// </summary>
        private int setCameraImage(string ip)
        {
            Bitmap snapshot = null;
            int retType = 0;

            // set tracking value.
            foreach (KeyValuePair<ushort, ArrayList> kvp in this.ipList)
            {
                if (kvp.Value[(int)INFO_LIST.INDEX_ADDRESS].ToString() == ip)
                {
                    if (kvp.Value[(int)INFO_LIST.CAMERA_TYPE].ToString() == "3"
                        || kvp.Value[(int)INFO_LIST.CAMERA_TYPE].ToString() == "4"
                        )
                    {
                        ushort id = kvp.Key;
                        Tuple<string, string> resultTuple = TrackingControl.Database.Dal.Camera.CameraDal.GetDeviceThumbnailImageId((int)id);
                        // An empty thumbnail ID falls back to the embedded OFF resource, so
                        // snapshot is non-null on that path.
                        if (!string.IsNullOrEmpty(resultTuple.Item1))
                        {
                            snapshot = TrackingControl.Common.Helper.CommonHelper
                                .ConvertStreamToBitmap(TrackingControl.Database.Dal.Projector.ProjectorDal.GetThumbnailImage(Convert.ToInt32(resultTuple.Item1)).thumnail);
                            if (snapshot != null)
                            {
                                if (kvp.Value[(int)INFO_LIST.CAMERA_TYPE].ToString() == "3")
                                {
                                    retType = 3;
                                }
                                else if (kvp.Value[(int)INFO_LIST.CAMERA_TYPE].ToString() == "4")
                                {
                                    retType = 4;
                                }
                            }
                        }
                        else
                        {
                            snapshot = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("TrackingControl.OFF.JPG"));
                        }
                        this.setImageList(new ushort[] { id }, snapshot);
                        if (snapshot != null)
                        {
                            this.setPowerStateList(new ushort[] { id }, "on");
                        }
                        else
                        {
                            this.setPowerStateList(new ushort[] { id }, "off");
                        }
                    }
                }
            }

            return retType;
        }

        /// <summary>
        /// Type 1 and type 2 pick different camera CGI requests, and any other type returns null.
        /// The request carries the row's account and password as credentials, and its timeout comes
        /// from the ThumbnailTimeout setting.
        /// </summary>
        private Bitmap fetchSnapshot(int type, string ip, string port, string account, string password, string cameraType, string subIpAddress)
        {
            try
            {
                HttpWebRequest request;
                Stream resultStream;
                NetworkCredential cred = new NetworkCredential(account, password);
                const int CONST_NORMAL = 1;
                const int CONST_REMOTE = 2;

                if (type == CONST_NORMAL)
                {
                    // リモートオフ
                    request = (HttpWebRequest)WebRequest.Create("http://" + ip + ":" + port + "/cgi-bin/camera?resolution=640");
                }
                else if (type == CONST_REMOTE)
                {
                    // リモートオン
                    request = (HttpWebRequest)WebRequest.Create("http://" + ip + ":" + port + "/cgi-bin/view.cgi?action=snapshot&n=1");
                }
                else
                {
                    return null;
                }

                request.Credentials = cred;
                request.Method = "GET";
                request.Timeout = TrackingControl.Properties.Settings.Default.ThumbnailTimeout;

                resultStream = ((HttpWebResponse)request.GetResponse()).GetResponseStream();
                // The body is copied in 32 KB chunks until Read returns 0, then decoded from
                // memory.
                byte[] buff = new byte[32768];

                MemoryStream ms = new MemoryStream();
                while (true)
                {
                    int readSize = resultStream.Read(buff, 0, buff.Length);
                    if (readSize <= 0)
                        break;
                    ms.Write(buff, 0, readSize);
                }
                resultStream.Close();
                // The MemoryStream is left open because a Bitmap built from a stream needs that
                // stream for its whole lifetime.
                return new Bitmap(ms);
            }
            catch
            {
                // Any failure here returns null, including network errors, timeouts, HTTP error
                // statuses and a body that is not an image. Callers treat null as the camera being
                // off.
                return null;
            }
        }

        /// <summary>
        /// snapshot生成 (リモートOn:true  Off: false)
        /// </summary>
        /// <param name="ip">IP</param>
        /// <param name="port">ポート</param>
        /// <param name="control">制御</param>
        /// <returns></returns>
        private Boolean snapShotOperation(string ip, string port, Boolean control)
        {

            // Sends the remote start request when control is true and the stop request otherwise,
            // with no credentials attached. It returns true once any response arrives and false on
            // any exception, which GetResponse raises for HTTP error statuses and timeouts.
            try
            {
                HttpWebRequest request;
                if (control)
                {
                    // リモートスタート
                    request = (HttpWebRequest)WebRequest.Create("http://" + ip + ":" + port + "/cgi-bin/view.cgi?action=start");
                }
                else
                {
                    // リモートストップ
                    request = (HttpWebRequest)WebRequest.Create("http://" + ip + ":" + port + "/cgi-bin/view.cgi?action=stop");
                }
                request.Method = "GET";
                request.Timeout = TrackingControl.Properties.Settings.Default.ThumbnailTimeout;

                request.GetResponse().Close();
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion
    }
}
