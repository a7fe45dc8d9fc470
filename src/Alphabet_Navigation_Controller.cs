/*
 * Drives a strip of letter buttons that follows a horizontal box scroller. Awake takes the swiper
 * list from PromoInitialize, sorts the panels under navigationObjectContainer into Active and
 * UnAvailable lists, and calls Init, which builds the panels for the current language that Update
 * reads. Each frame the box nearest x = 0 picks the lit letter and the marker position, and a
 * tapped letter scrolls the boxes the short way round the circular list.
 */
using CrossPromo;
using Stores.StoreTransaction;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Alphabet_Navigation_Controller : MonoBehaviour
{
    public GameObject BoxesParent;
    public GameObject marker;
    public GameObject navigationObjectContainer;

    /// <summary>
    /// Letter keys in swiper order; LetterTap measures distances between positions in it.
    /// </summary>
    private List<String> _swiperList = new List<string>();

    private GameObject[] _activeLetters;
    private GameObject _letter;

    List<GameObject> _unavailablePanelList = new List<GameObject>();
    List<GameObject> _activePanelList = new List<GameObject>();
    public HScrollProxyWidget Bobruisk;

    private Alphabets _alp;

    /// <summary>
    /// Instantiated Active panel for the current language; its children are named by letter index,
    /// which Update and SliceMesh look up with FindChild.
    /// </summary>
    private GameObject _activePanel;
    private GameObject _lockedContent;

    private void Update()
    {
        // The nearest box is the child with the smallest absolute local x; on ties the earlier
        // child wins.
        var parent = BoxesParent.transform;
        Transform nearChild = parent.GetChild(0);
        for (int i = 1; i < parent.childCount; i++)
            if (Mathf.Abs(parent.GetChild(i).localPosition.x) < Mathf.Abs(nearChild.localPosition.x))
                nearChild = parent.GetChild(i);
        // Empty boxes and promo boxes leave the current highlight unchanged.
        if (nearChild.childCount > 0 && !nearChild.name.Replace("(Clone)", string.Empty).Contains("_Promo"))
        {
            var letterName = nearChild.name.Replace("(Clone)", string.Empty);
            int index = Alphabets.instance.GetIndexByLetter(letterName); // test for non-letters
            if (index == -1)
                return;

            if (_letter != null && _letter.GetComponent<MeshRenderer>() != null)
                _letter.GetComponent<MeshRenderer>().enabled = false;

            _letter = _activePanel.FindChild(index.ToString());

            if (_letter != null && _letter.GetComponent<MeshRenderer>() != null)
                _letter.GetComponent<MeshRenderer>().enabled = true;

            // Only x follows the letter, so the marker keeps its own height and depth; if no
            // letter was found it stays put.
            Vector3 markerPos = marker.transform.position;
            if (_letter)
                markerPos.x = _letter.transform.position.x;
            marker.transform.position = markerPos;
        }
    }

    void Awake()
    {
        PromoInitialize.instance.Init();
        _swiperList = PromoInitialize.instance.swiperList;
        foreach (Transform item in navigationObjectContainer.transform)
        {
            if (item.name.Contains("Active"))
                _activePanelList.Add(item.gameObject);
            if (item.name.Contains("UnAvailable"))
                _unavailablePanelList.Add(item.gameObject);
        }

        Init();
    }

    public void LetterTap(string letterName)
    {
        // FindIndex gives -1 for an unknown name, so the +1 turns not-found into 0 for both
        // indices.
        var indexSelectedLetter = _swiperList.FindIndex(x => x == letterName) + 1;

        var parent = BoxesParent.transform;
        Transform nearChild = parent.GetChild(0);
        for (int i = 1; i < parent.childCount; i++)
            if (Mathf.Abs(parent.GetChild(i).localPosition.x) < Mathf.Abs(nearChild.localPosition.x))
                nearChild = parent.GetChild(i);

        var indexStartLetter = _swiperList.FindIndex(x => x == nearChild.name.Replace("(Clone)", string.Empty)) + 1;

        if (indexSelectedLetter == indexStartLetter)
            return;

        // The difference is wrapped into about half the list either way, so the shorter route is
        // taken; with 33 entries, start 30 and selected 2 give 28, which is above 16 and becomes
        // -5.
        int countIterations = indexStartLetter - indexSelectedLetter;

        if (countIterations > _swiperList.Count / 2)
            countIterations -= _swiperList.Count;
        if (countIterations < -_swiperList.Count / 2)
            countIterations += _swiperList.Count;

        // Longer jumps get more time: 5 steps take 0.8 + 0.25 = 1.05 seconds.
        float timeToTween = 0.8f + 0.05f * Mathf.Abs(countIterations);
        Bobruisk.MoveItems(countIterations, timeToTween);
    }

    private void Init()
    {
        _alp = Alphabets.instance;
        _activePanel = Instantiate(_activePanelList.FirstOrDefault(x => x.name.Contains("_" + AppState.instance.currentLangStr)));
        Vector3 activePanelPos = _activePanel.transform.position;
        activePanelPos.z = 10;
        //activePanel -> Active_{lang}
        _activePanel.transform.parent = transform;
        _activePanel.transform.localScale = Vector3.one;
        _activePanel.transform.localPosition = activePanelPos;

        if (!Alphabets.instance.IsFullContent && AppSettings.instance.appInfo.activeAppType != MageAppType.paid)
        {
            LoadUnavailableContent();
            int lastFreeIndex = Alphabets.instance.LastFreeLetterIndex();
            SliceMesh(_lockedContent, _activePanel, lastFreeIndex); //unactive to active 
        }

        _activeLetters = new GameObject[_activePanel.transform.childCount];
        for (int i = 0; i < _activeLetters.Length; i++)
            _activeLetters[i] = _activePanel.transform.GetChild(i).gameObject;

        // Every letter gets the tap handler and starts hidden, since Update lights one at a time;
        // each child needs a MeshRenderer here.
        for (int i = 0; i < _activeLetters.Length; i++)
        {
            _activeLetters[i].AddComponent<Alphabet_Navigation_Letter>();
            _activeLetters[i].GetComponent<MeshRenderer>().enabled = false;
        }
    }

    private void SliceMesh(GameObject passive, GameObject active, int count)
    {
        var bottomUn = passive.GetComponent<MeshRenderer>().bounds;
        // The cut sits midway between the right edge of letter count and the left edge of letter
        // count + 1, so both must exist in the panel.
        var lastActiveLetterCenter = (
            active.FindChild(count.ToString()).GetComponent<MeshRenderer>().bounds.max.x +
            active.FindChild((count + 1).ToString()).GetComponent<MeshRenderer>().bounds.min.x
            ) / 2;
        // koeff is the cut's fraction across the locked panel: world bounds from -5 to 5 and a cut
        // at 1 give 0.6.
        var koeff = (lastActiveLetterCenter - bottomUn.min.x) / bottomUn.size.x;
        var mesh = passive.GetComponent<MeshFilter>().mesh;
        var minValue = mesh.bounds.min.x + mesh.bounds.size.x * koeff;
        var uvs = mesh.uv;
        var tri = mesh.triangles;
        var vs = mesh.vertices;
        // Clamping u and x from below collapses everything left of the cut onto it, so only the
        // locked part to the right stays drawn; the clamps agree only if u runs 0 to 1 along x.
        for (int i = 0; i < uvs.Length; i++)
        {
            if (uvs[i].x < koeff)
            {
                uvs[i].x = koeff;
            }
        }
        for (int i = 0; i < vs.Length; i++)
        {
            if (vs[i].x < minValue)
            {
                vs[i].x = minValue;
            }
        }
        mesh = new Mesh()
        {
            vertices = vs,
            uv = uvs,
            triangles = tri
        };
        mesh.RecalculateBounds();
        passive.GetComponent<MeshFilter>().mesh = mesh;
    }

    private void LoadUnavailableContent()
    {
        _lockedContent = Instantiate(_unavailablePanelList.FirstOrDefault(x => x.name.Contains("_" + AppState.instance.currentLangStr)));
        Vector3 scale = _lockedContent.transform.localScale;
        Vector3 pos = _lockedContent.transform.position;
        pos.z = -3;
        // SetParent keeps the world position and changes local scale, so the prefab's scale is put
        // back, and z is set to -3, a different depth from the active panel's 10.
        _lockedContent.transform.SetParent(transform);
        _lockedContent.transform.localScale = scale;
        _lockedContent.transform.localPosition = pos;
    }
}
