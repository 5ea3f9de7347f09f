/*
 * Camera behaviour choices; None is zero, so an unset value means None.
 */
namespace ZendaRa {

    public enum CameraMode {
        None,
        FollowTarget,
        Shake,
        Zoom,
    }
}
