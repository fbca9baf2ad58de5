/// <summary>
/// Shows one route entry, with its destination and description taken from route config. When the
/// jump button is clicked, it passes the route's dialog to JumpMgr.
/// </summary>
public class RouteItem : UnityEngine.MonoBehaviour {
    private UnityEngine.UI.Text destination;
    private UnityEngine.UI.Text desc;
    private UnityEngine.UI.Button btnJump;
    private int routeid;

    private void Awake() {
        UICtrlPair uICtrlPair = base.GetComponent<UICtrlPair>();
        this.destination = uICtrlPair.GetCtrlComponent<UnityEngine.UI.Text>("way");
        this.desc = uICtrlPair.GetCtrlComponent<UnityEngine.UI.Text>("desc");
        this.btnJump = uICtrlPair.GetCtrlComponent<UnityEngine.UI.Button>("btnJump");
        // The jump button is optional; without it, the item only displays text.
        if (this.btnJump != null) {
            this.btnJump.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnJumpBtn));
        }
    }

    public void SetData(int routeID) {
        this.routeid = routeID;
        Game.Config.RouteTypeInfo routeTypeInfo = Game.Config.ConfigMgr.Instance.GetRouteTypeInfo(routeID);
        // An unknown id leaves the texts as they were, although routeid is still stored.
        if (routeTypeInfo != null) {
            this.destination.text = routeTypeInfo.destination;
            this.desc.text = routeTypeInfo.desc;
        }
    }

    private void OnJumpBtn() {
        // The config is looked up again by the stored id when the button is clicked, so an unknown
        // id makes the click do nothing.
        Game.Config.RouteTypeInfo routeTypeInfo = Game.Config.ConfigMgr.Instance.GetRouteTypeInfo(this.routeid);
        if (routeTypeInfo != null) {
            JumpMgr.Instance.JumpTo(routeTypeInfo.route_Dlg, true);
        }
    }
}
