/*
 * An item that stores a theater mode type and turns off reselection when it wakes.
 */
using ralrarex.onlinevideo;

public class OnlineVideoSwitchCinemaItem : OLOperatableItem {

    public OLTheaterModeType m_TheatreType;

    void Awake() {
        ReSelectable = false;
    }
}
