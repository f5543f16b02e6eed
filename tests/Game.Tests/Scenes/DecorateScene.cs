// DecoratePage as its scene file holds it: the room (wall, floor and the layers decorations go in) and the side bar whose
// first list picks a category and whose item list (content4) holds the decorations that are dragged into the room.
using UnityEngine;
using UnityEngine.UI;
using static Player.Scenes;

namespace Game.Tests.Scenes
{
    /// <summary>
    /// Builds, for tests, the decorate page's hierarchy on an inactive canvas and hands it to a
    /// DecorateController whose fields point at the built objects. The room (wall and floor, each
    /// with a "fill" image, then the decoration layers), the menu buttons, and the sidebar are
    /// created in that order. The canvas is switched back on only at the end.
    /// </summary>
    public static class DecorateScene
    {
        public static DecorateController Build()
        {
            var canvas = Canvas();
            // Deactivated before the controller is added, so the controller's Awake is deferred
            // until every field below has been assigned.
            canvas.gameObject.SetActive(false);
            var dc = canvas.gameObject.AddComponent<DecorateController>();
            dc.content = Ui("room", canvas, canvas.sizeDelta);
            dc.wall = Ui("wall", dc.content, canvas.sizeDelta, typeof(Image)).GetComponent<Image>();
            Ui("fill", dc.wall.transform, canvas.sizeDelta, typeof(Image));
            dc.floor = Ui("floor", dc.content, new Vector2(canvas.sizeDelta.x, 500), typeof(Image)).GetComponent<Image>();
            Ui("fill", dc.floor.transform, dc.floor.rectTransform.sizeDelta, typeof(Image));
            // These layers are created after wall and floor, so as later siblings they draw over
            // them.
            foreach (var layer in new[] { "window", "carpet", "walldecoration", "common" }) Ui(layer, dc.content, canvas.sizeDelta);
            dc.leftTop = Ui("leftTop", canvas, Vector2.zero);
            ((RectTransform)dc.leftTop).anchoredPosition = new Vector2(-1000, 700);
            dc.rightBottom = Ui("rightBottom", canvas, Vector2.zero);
            ((RectTransform)dc.rightBottom).anchoredPosition = new Vector2(1000, -700);
            dc.menu = Ui("menu", canvas, canvas.sizeDelta);
            // The mask starts hidden.
            dc.sidebarMask = Ui("sidebarMask", canvas, canvas.sizeDelta); dc.sidebarMask.gameObject.SetActive(false);
            foreach (var b in new[] { "btnReturn", "btnComplete", "btnReset", "btnShow", "btnHide", "btnStore", "moregame" }) Ui(b, dc.menu, new Vector2(160, 160), typeof(Image));
            // The lookups are by name, so these strings must match the ones created in the loop
            // above.
            dc.btnReturn = dc.menu.Find("btnReturn"); dc.btnComplete = dc.menu.Find("btnComplete"); dc.btnReset = dc.menu.Find("btnReset");
            dc.btnShow = dc.menu.Find("btnShow"); dc.btnHide = dc.menu.Find("btnHide"); dc.btnStore = dc.menu.Find("btnStore"); dc.moregame = dc.menu.Find("moregame");
            // Two hidden tip images, "en" and "ch", sit under the store button.
            foreach (var tip in new[] { "en", "ch" }) Ui(tip, dc.btnStore, new Vector2(200, 80), typeof(Image)).gameObject.SetActive(false);
            var sidebar = Ui("sidebar", canvas, new Vector2(1000, 1536));
            sidebar.anchoredPosition = new Vector2(1600, 0);
            dc.sidebar = sidebar;
            dc.side1 = Ui("side1", sidebar, new Vector2(140, 1536));
            dc.content1 = Ui("content1", dc.side1, new Vector2(140, 1536));
            // Fourteen category buttons, 100 high on a 105 stride, run from y = 700 (i = 0) down
            // to 700 - 105 * 13 = -665 (i = 13).
            for (int i = 0; i < 14; i++) Ui(i.ToString(), dc.content1, new Vector2(120, 100), typeof(Image), typeof(Button)).anchoredPosition = new Vector2(0, 700 - 105 * i);
            var side3 = Ui("side3", sidebar, new Vector2(400, 1536), typeof(ScrollRect));
            side3.anchoredPosition = new Vector2(300, 600);
            dc.side3 = side3;
            dc.content3 = Ui("content3", side3, new Vector2(400, 1536));
            dc.content4 = Ui("content4", side3, new Vector2(400, 1536));
            for (int i = 0; i < 10; i++)
            {
                var b = Ui(i.ToString(), dc.content3, new Vector2(180, 120), typeof(Image), typeof(Button));
                Ui("select", b, b.sizeDelta, typeof(Image)).gameObject.SetActive(false);
                Ui("icon", b, b.sizeDelta, typeof(Image));
                // Items are named from 1 to 10, while the matching content3 buttons are named from
                // 0 to 9.
                var item = Ui((i + 1).ToString(), dc.content4, new Vector2(200, 200), typeof(Image), typeof(UGUIDrag), typeof(DragItem));
                item.GetComponent<UGUIDrag>().releaseAutoBack = true;
                var blink = Ui("blink", item, item.sizeDelta);
                Ui("open", blink, item.sizeDelta, typeof(Image)); Ui("close", blink, item.sizeDelta, typeof(Image));
            }
            // Reactivation wakes the controller with the finished scene.
            canvas.gameObject.SetActive(true);
            return dc;
        }
    }
}
