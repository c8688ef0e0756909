// Namespaces that CategoryDal and JoystickDal import but that hold no type.
namespace TrackingControl.Common.Model.Command { }
namespace TrackingControl.Common.Model.Camera.Request { }
namespace TrackingControl.Common.Model.Camera.Response { }
