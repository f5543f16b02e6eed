/*
 * Handles the clicks of one level by overriding ClickEvent. OnCSCall branches on the `num` string
 * and changes objects it finds by name under the clicked object's parent, using DOTween tweens,
 * short coroutines and sound calls. OnLoadStatus resets the state of the "68" object when it
 * loads. CaptureByUI copies the screen area under a RectTransform into a RawImage texture.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class ClickEventLevel48 : ClickEvent
{
    private bool Istri;
    private Transform cont;
    public string currentSound;

    private void Awake()
    {
        // The object at this hierarchy path must exist when Awake runs, or reading its transform
        // throws.
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
    }

    /// <summary>
    /// Every lookup is relative to obj's parent, so each clickable object must sit beside siblings
    /// with the expected names.
    /// </summary>
    public override void OnCSCall(string num, GameObject obj)
    {
        //点击
        if (num == "2")//Faucet
        {
            // With both the stream "zhuzhu" and the water "1" hidden, the water starts: a sound
            // plays, both appear, "1" fades in over 3 s, and the tap rotates to zero over the same
            // 3 s.
            if (!obj.transform.parent.Find("blue").Find("zhuzhu").gameObject.activeSelf &&
                !obj.transform.parent.Find("blue").Find("1").gameObject.activeSelf)
            {
                Util.PlaySoundName("water faucet");
                obj.transform.parent.Find("blue").Find("zhuzhu").gameObject.SetActive(true);
                obj.transform.parent.Find("blue").Find("1").gameObject.SetActive(true);
                obj.transform.parent.Find("blue").Find("1").GetComponent<Image>().DOFade(1, 3);

                obj.transform.DOLocalRotate(Vector3.zero, 3, RotateMode.Fast).OnComplete(() =>
                {
                    // The checks run again on completion because a click during the rotation may
                    // already have hidden "zhuzhu" through the last branch.
                    if (obj.transform.parent.Find("blue").Find("zhuzhu").gameObject.activeSelf)
                    {
                        obj.transform.parent.Find("blue").Find("zhuzhu").gameObject.SetActive(false);
                    }
                    if (obj.transform.parent.Find("blue").Find("1").gameObject.activeSelf)
                    {
                        obj.transform.parent.Find("blue").Find("1").gameObject.SetActive(false);
                        // Alpha is set back to 0 so the next start fades in from transparent
                        // again.
                        obj.transform.parent.Find("blue").Find("1").GetComponent<Image>().DOFade(0, 0.1f);
                    }
                });
            }
            else if (!obj.transform.parent.Find("blue").Find("zhuzhu").gameObject.activeSelf &&
                obj.transform.parent.Find("blue").Find("1").gameObject.activeSelf)
            {
                // The stream was hidden while the water is still shown: the stream is shown again,
                // and another 3 s rotation clears both when it ends.
                obj.transform.parent.Find("blue").Find("zhuzhu").gameObject.SetActive(true);
                obj.transform.DOLocalRotate(Vector3.zero, 3, RotateMode.Fast).OnComplete(() =>
                {
                    if (obj.transform.parent.Find("blue").Find("zhuzhu").gameObject.activeSelf)
                    {
                        obj.transform.parent.Find("blue").Find("zhuzhu").gameObject.SetActive(false);
                    }
                    if (obj.transform.parent.Find("blue").Find("1").gameObject.activeSelf)
                    {
                        obj.transform.parent.Find("blue").Find("1").gameObject.SetActive(false);
                        obj.transform.parent.Find("blue").Find("1").GetComponent<Image>().DOFade(0, 0.1f);
                    }
                });
            }
            else
            {
                // The stream is showing, so this click hides it; "1" stays visible until a running
                // rotation's completion hides it.
                obj.transform.parent.Find("blue").Find("zhuzhu").gameObject.SetActive(false);
            }
        }
        else if (num == "34")
        {
            var Book = obj.transform.parent.Find("Open").gameObject.activeSelf;
            obj.transform.parent.Find("Open").gameObject.SetActive(!Book);
        }
        else if (num == "35_1")
        {
            // The 35_x clicks act like a selector: exactly one of Change/1, 2 and 3 is left
            // active.
            obj.transform.parent.Find("Change").Find("1").gameObject.SetActive(true);
            obj.transform.parent.Find("Change").Find("2").gameObject.SetActive(false);
            obj.transform.parent.Find("Change").Find("3").gameObject.SetActive(false);
        }
        else if (num == "35_2")
        {
            obj.transform.parent.Find("Change").Find("2").gameObject.SetActive(true);
            obj.transform.parent.Find("Change").Find("1").gameObject.SetActive(false);
            obj.transform.parent.Find("Change").Find("3").gameObject.SetActive(false);
        }
        else if (num == "35_3")
        {
            obj.transform.parent.Find("Change").Find("3").gameObject.SetActive(true);
            obj.transform.parent.Find("Change").Find("1").gameObject.SetActive(false);
            obj.transform.parent.Find("Change").Find("2").gameObject.SetActive(false);
        }
        else if (num == "53")
        {
            StartCoroutine(AddOne());

            IEnumerator AddOne()
            {
                obj.transform.parent.Find("GiftSmoke").gameObject.SetActive(true);
                Util.PlaySoundName("bling");
                // Every sibling before GiftSmoke in sibling order is shown. The loop stops at
                // GiftSmoke, so siblings after it keep their state.
                for (int j = 0; j < obj.transform.parent.childCount; j++)
                {
                    if (obj.transform.parent.GetChild(j).name == "GiftSmoke")
                    {
                        break;
                    }
                    obj.transform.parent.GetChild(j).gameObject.SetActive(true);
                }
                // These run after the loop, so they override anything it just activated.
                obj.transform.parent.Find("make").Find("3").gameObject.SetActive(true);
                obj.transform.parent.Find("make").Find("4").gameObject.SetActive(true);
                obj.transform.parent.Find("bag1").Find("1").gameObject.SetActive(false);
                obj.transform.parent.Find("bag1").Find("2").gameObject.SetActive(false);
                obj.transform.parent.Find("bag1").Find("3").gameObject.SetActive(false);
                obj.transform.parent.Find("bag2").Find("1").gameObject.SetActive(false);
                obj.transform.parent.Find("bag2").Find("2").gameObject.SetActive(false);
                obj.transform.parent.Find("bag2").Find("3").gameObject.SetActive(false);
                obj.transform.parent.Find("Up").Find("1").gameObject.SetActive(false);
                obj.transform.parent.Find("Up").Find("2").gameObject.SetActive(false);
                obj.transform.parent.Find("Up").Find("3").gameObject.SetActive(false);
                yield return new WaitForSeconds(1.5f);
                obj.transform.parent.Find("GiftSmoke").gameObject.SetActive(false);
            }
        }
        else if (num == "59")
        {
            // Local positions that DOLocalPath runs through along a CatmullRom curve over 9
            // seconds.
            Vector3[] path =
            {
                new Vector3(-194,162,0),//Sqhere
                new Vector3(-104,102,0),//Hexahedron
                new Vector3(69,69,0),//Hexagon
                new Vector3(197,106,0),//Heptagon
                new Vector3(-36,89,0),//Cylinder
                new Vector3(-191,20,0),//Cone
                new Vector3(-104,-39,0),//Triangular prism
                new Vector3(-5,-130,0),//Square Frustum
                new Vector3(25,-332,0),//Truncated cone
            };
            // The integer Random.Range excludes its maximum, so only Ball's children 0 to 5 can be
            // picked.
            var number = Random.Range(0, 6);
            var eg1 = obj.transform.parent.Find("Ball").GetChild(number).gameObject;
            // The clone goes under the preParent set on the template's DragToolLevel48.
            var New1 = Instantiate(eg1, eg1.GetComponent<DragToolLevel48>().preParent);
            StartCoroutine(Wanc());
            New1.transform.DOLocalPath(path, 9, PathType.CatmullRom, PathMode.Full3D);
            StartCoroutine(Wanc2());

            // Runs after the path tween has started and moves the clone to the local origin 0.01 s
            // later.
            IEnumerator Wanc()
            {
                yield return new WaitForSeconds(0.01f);
                New1.transform.localPosition = new Vector3(0, 0, 0);

            }

            // Child 0 fades in at 0 s, out at 2 s and in again at 3.5 s. The clone only becomes a
            // raycast target at 5.5 s.
            IEnumerator Wanc2()
            {
                New1.transform.GetChild(0).GetComponent<Image>().DOFade(1, 0.5f);
                yield return new WaitForSeconds(2);
                New1.transform.GetChild(0).GetComponent<Image>().DOFade(0, 0.5f);
                yield return new WaitForSeconds(1.5f);
                New1.transform.GetChild(0).GetComponent<Image>().DOFade(1, 0.5f);
                yield return new WaitForSeconds(2);

                New1.GetComponent<Image>().raycastTarget = true;
            }
        }
        else if (num == "60")
        {
            Util.PlaySoundName("ball jump2");

            // The button stays disabled until the hop ends 0.5 s later, so clicks during the hop
            // are ignored.
            obj.transform.GetComponent<Button>().enabled = false;
            var number = Random.Range(0, 6);
            // SetRelative moves the randomly picked child up 100 in 0.3 s, then down 100 in 0.2 s,
            // back to where it began.
            obj.transform.parent.Find("Pool").Find("JumpRoom").GetChild(number).DOLocalMoveY(100, 0.3f).SetRelative().OnComplete(() =>
            {
                obj.transform.parent.Find("Pool").Find("JumpRoom").GetChild(number).DOLocalMoveY(-100, 0.2f).SetRelative().OnComplete(() =>
                {
                    obj.transform.GetComponent<Button>().enabled = true;
                });
            });
        }
        else if (num == "68")
        {
            // IsOpen holds whether "close" is shown now; the click swaps it with open1 and open2.
            var IsOpen = obj.transform.parent.Find("close").gameObject.activeSelf;
            obj.transform.parent.Find("close").gameObject.SetActive(!IsOpen);
            obj.transform.parent.Find("open1").gameObject.SetActive(IsOpen);
            obj.transform.parent.Find("open2").gameObject.SetActive(IsOpen);
            Util.PlaySoundName(IsOpen ? "Slide open" : "Slide open");
            // Saves the new active state of "close" for this AppId under the object's name plus
            // "_click".
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.name + "_click", !IsOpen);
        }
        else if (num == "100")
        {
            obj.transform.parent.Find("2").gameObject.SetActive(false);
            obj.transform.parent.Find("2_1").gameObject.SetActive(false);
            obj.transform.parent.Find("GiftSmoke").gameObject.SetActive(true);
        }
    }

    public override void OnLoadStatus(string num, GameObject obj)
    {
        // Always restores the closed layout and does not read the saved value.
        if (num == "68")
        {
            obj.transform.parent.Find("close").gameObject.SetActive(true);
            obj.transform.parent.Find("open1").gameObject.SetActive(false);
            obj.transform.parent.Find("open2").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Must run through StartCoroutine; waiting for the end of the frame lets ReadPixels read the
    /// finished frame.
    /// </summary>
    public IEnumerator CaptureByUI(RectTransform UIRect, RawImage rawImage)
    {
        //等待渲染线程结束
        yield return new WaitForEndOfFrame();
        //根据屏幕上ugui的大小创建一个2d纹理（特效只渲染在这个范围）
        Vector3[] corners = new Vector3[4];
        UIRect.GetWorldCorners(corners);
        // Corners 0 and 2 are bottom-left and top-right. With screen points (100,50) and (420,290)
        // the texture is 320x240, read from (100,50).
        var pos = RectTransformUtility.WorldToScreenPoint(Camera.main, corners[0]);
        var topRight = RectTransformUtility.WorldToScreenPoint(Camera.main, corners[2]);
        // The casts drop fractional pixels.
        int Width = (int)(topRight.x - pos.x);
        int Height = (int)(topRight.y - pos.y);
        // Each call makes a new RGB24 texture with no alpha and no mipmaps.
        Texture2D screenShot = new Texture2D(Width, Height, TextureFormat.RGB24, false);

        //读取屏幕像素信息并存储为纹理数据
        float PosX = pos.x;
        float PosY = pos.y;
        screenShot.ReadPixels(new Rect(PosX, PosY, Width, Height), 0, 0);
        // Apply uploads the pixels before the texture is assigned.
        screenShot.Apply();

        rawImage.texture = screenShot;
    }
}
