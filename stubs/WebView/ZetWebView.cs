// Stand-in for PrinoNo.WebViewWrapper's ZetWebView, a native web view (a renderer: nothing is shown). It reports each
// page it starts through OnPageStarted: the page set at first, then any url the host sets into _url (a link followed).
using System;
using UnityEngine;

namespace PrinoNo.WebViewWrapper.Components {
  public class ZetWebView : MonoBehaviour {
    [SerializeField] private string _url = "";
    private string _startedUrl = "";

    public event Action<string> OnPageStarted = url => { };

    public void Set(string url) => _url = url;

    public void Set(RectTransform container) { }

    private void Update() {
      if (_url == _startedUrl) return;
      _startedUrl = _url;
      OnPageStarted(_url);
    }
  }
}
