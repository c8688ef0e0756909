// Namespaces that ImageNotifyTimer, SubImageNotifyTimer and Joystick import but that hold no type.
namespace TrackingControl.Common.CameraDatum { }
namespace TrackingControl.Common.SendData { }
namespace TrackingControl.Database.Common.UserControl { }
