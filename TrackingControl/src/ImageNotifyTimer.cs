/*
 * Periodically pushes one camera's current image to one WebSocket connection. Start creates a
 * System.Timers.Timer; each Elapsed tick looks up the camera in CommonData.CameraArray and the
 * connection in CommonValue.SocketList by socketID, asks the camera for image command data, and
 * hands it to sendData. Elapsed runs on pool threads, and a tick can fire while the previous one
 * is still working, so isProcessing, set under a lock, skips overlapping ticks. Stop halts and
 * disposes the timer, and Start can be called again afterwards or while running.
 */
using Fleck;
using System;
using System.Timers;
using TrackingControl.Common.CameraDatum;
using TrackingControl.Common.Helper;
using TrackingControl.Common.SendData;
using TrackingControl.Hdvc;
using TrackingControl.Common.Model.Enum;

namespace TrackingControl
{
    public class ImageNotifyTimer
    {
        public Guid socketID;

        private ushort cameraID;
        private bool isRunning;
        private bool isProcessing;
        private Timer timer;
        private int frameInterval;

        public ImageNotifyTimer(ushort id, Guid socketId, int frame)
        {
            socketID = socketId;
            cameraID = id;
            isProcessing = false;
            isRunning = false;
            timer = null;
            frameInterval = frame;
        }

        ~ImageNotifyTimer()
        {
        }

        public void SetFrame(int frame)
        {
           frameInterval = frame;
        }
        public void Start()
        {
            // Restarting stops the old timer first so two timers never tick against the same
            // camera and socket.
            if (isRunning)
            {
                timer.Stop();
                isRunning = false;
            }

            timer = new Timer();
            timer.Elapsed += OnElapsed_ImageNotifyTimer;
            // frameInterval is the interval in milliseconds; 100 gives about ten sends a second.
            // SetFrame only takes effect on the next Start.
            timer.Interval = frameInterval;

            isRunning = true;
            // A restart clears any isProcessing flag left over from the previous timer.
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
            // The null-conditional call lets Stop run before any Start, when no timer exists yet.
            timer?.Dispose();
            timer = null;
        }

        private void OnElapsed_ImageNotifyTimer(object sender, ElapsedEventArgs e)
        {

            // The camera check comes before the guard, so a missing camera returns without ever
            // setting isProcessing.
            if (!CommonData.CameraArray.ContainsKey(cameraID))
            {
                return;
            }
            // Checking and setting the flag under the lock stops two overlapping ticks from both
            // getting through; the reset in finally lets the next tick run.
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
                // Find returns null when no connection has this id; once the data passes
                // sendData's checks, the null socket throws there and the catch below logs it.
                var socket = Common.CommonValue.SocketList.Find(s => s.ConnectionInfo.Id == socketID);

                // Only Camera and Hdvc.Hdvc entries produce data, so a camera of any other type
                // makes the tick send nothing.
                if(CommonData.CameraArray[cameraID] is Camera)
                {
                    sendData(socket, (CommonData.CameraArray[cameraID] as Camera).CreateImageCommandData("Image", true), ELogLevel.DEBUG);
                }
                else if (CommonData.CameraArray[cameraID] is Hdvc.Hdvc)
                {
                    sendData(socket, (CommonData.CameraArray[cameraID] as Hdvc.Hdvc).CreateImageCommandData("Image", true), ELogLevel.DEBUG);
                }
            }
            catch (Exception ex)
            {
                CommonHelper.RecLog("Image Notify Failed...(Camera ID:" + cameraID + ")" + ex.Message, (ushort)LogLevel.ERROR);
            }
            finally
            {
                isProcessing = false;
            }
        }

        private void sendData(IWebSocketConnection socket, byte[] data, ushort logLevel)
        {

            if (data == null)
            {
                CommonHelper.RecLog("Cannot Send Binary Data(Data is null)", (ushort)LogLevel.WARNING);
                return;
            }

            // Payloads of 32 bytes or fewer are dropped without logging.
            if (data.Length <= 32)
            {
                return;
            }

            if (socket.IsAvailable)
            {
                socket.Send(data);
                CommonHelper.RecLog("Data Send(Image Notify). Camera ID:" + cameraID, (ushort)LogLevel.COMMUNICATION);
            }
            else
            {
                CommonHelper.RecLog("Cannot Send Image Notify(socket unavailable)", (ushort)LogLevel.WARNING);
            }
        }
    }
}
