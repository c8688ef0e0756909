/*
 * Periodically pushes one camera's sub image to one WebSocket connection. Each Start reads the
 * tick interval from Settings.Default.ImageInterval instead of taking it as an argument. Each tick
 * looks up the camera and the connection identified by socketID, and only a Camera entry yields
 * data, through getSubImage. Overlapping ticks are skipped through isProcessing, which is checked
 * and set under a lock. sendData drops null or short payloads silently and logs each successful
 * send at the level the caller passes in.
 */
using Fleck;
using System;
using System.Timers;
using TrackingControl.Common.CameraDatum;
using TrackingControl.Common.Helper;
using TrackingControl.Common.SendData;
using TrackingControl.Properties;
using TrackingControl.Common.Model.Enum;

namespace TrackingControl
{
    public class SubImageNotifyTimer
    {
        public Guid socketID;

        private ushort cameraID;
        private bool isRunning;
        private bool isProcessing;
        private Timer timer;

        public SubImageNotifyTimer(ushort id, Guid socketId)
        {
            socketID = socketId;
            cameraID = id;
            isProcessing = false;
            isRunning = false;
            timer = null;
        }

        ~SubImageNotifyTimer()
        {
        }

        public void Start()
        {
            // Restarting stops the running timer before it is replaced.
            if (isRunning)
            {
                timer.Stop();
                isRunning = false;
            }

            timer = new Timer();
            timer.Elapsed += OnElapsed_SubImageNotifyTimer;
            // The setting is read here in milliseconds, so a changed value applies only from the
            // next Start.
            timer.Interval = Settings.Default.ImageInterval;

            isRunning = true;
            isProcessing = false;
            timer.Start();
        }

        public void Stop()
        {
            if (isRunning)
            {
                timer.Stop();
                isRunning = false;
            }

            isProcessing = false;
            // The null-conditional call lets Stop run before any Start.
            timer?.Dispose();
            timer = null;
        }

        private void OnElapsed_SubImageNotifyTimer(object sender, ElapsedEventArgs e)
        {
            
            // A missing camera returns before the guard, so isProcessing is never left set.
            if (!CommonData.CameraArray.ContainsKey(cameraID))
            {
                return;
            }

            // The lock makes the check and set of isProcessing atomic across overlapping ticks;
            // finally clears it again.
            lock (this)
            {
                if (isProcessing)
                {
                    return;
                }
                isProcessing = true;
            }

            try
            {
                // A null result throws inside sendData once the data passes its checks, and the
                // catch logs it.
                var socket = Common.CommonValue.SocketList.Find(s => s.ConnectionInfo.Id == socketID);

                // Hdvc.Hdvc and any other camera type get no sub image, so the tick sends nothing.
                if( CommonData.CameraArray[cameraID] is Camera)
                {
                    sendData(socket, (CommonData.CameraArray[cameraID] as Camera).getSubImage(), ELogLevel.DEBUG);
                }              
            }
            catch (Exception ex)
            {
                CommonHelper.RecLog("Sub Image Notify Failed...(Camera ID:" + cameraID + ")" + ex.Message, (ushort)LogLevel.ERROR);
            }
            finally
            {
                isProcessing = false;
            }
        }


        private void sendData(IWebSocketConnection socket, byte[] data, ushort logLevel)
        {

            // Unlike the full-image timer, a null payload returns here without a warning.
            if (data == null)
            {   return;}

            if (data.Length <= 32)
            {   return;}

            if (socket.IsAvailable)
            {
                socket.Send(data);
                CommonHelper.RecLog("Data Send(Sub Image Notify). Camera ID:" + cameraID, logLevel);
            }
            else
            {
                CommonHelper.RecLog("Cannot Send Sub Image Notify(socket unavailable)", (ushort)LogLevel.WARNING);
            }
        }
    }
}
