/*
 * Swaps a renderer's mesh and texture for the current UI language, loading them from Resources by
 * paths built from the object's name. BaseLangSwitcher calls OnChangeLangUI once at Awake and
 * again on each language change message. Each asset is looked up first under the language name,
 * then under uni, then under the configured default language.
 */
using System;
using UnityEngine;

//имя контрола и имя шаблона должны совпадать \name_RU.asset "UILabelSG_RU.asset"
[DisallowMultipleComponent]
public class MeshLangSwitcher : BaseLangSwitcher {

    private Renderer _renderer;
    public String rootTextureLocation = "UI/Textures";
    public String rootMeshLocation = "UI/Meshes";

    private string _suffixTextureUri = string.Empty;
    public string suffixTextureUri {
        get {return _suffixTextureUri;}
        set {_suffixTextureUri = value;}
    }

    private string _suffixMeshUri =  string.Empty;
    public string suffixMeshUri {
        get {return _suffixMeshUri;}
        set {_suffixMeshUri = value;}
    }

    protected override void DoInitAwake() {
        _renderer = GetComponent<Renderer>();
        // Example: an object named Title gives UI/Textures/Title_ and UI/Meshes/Title_, and a
        // language enum name En then yields the mesh path UI/Meshes/Title_En_mesh.
        _suffixTextureUri = rootTextureLocation + "/" + name + "_"; 
        _suffixMeshUri = rootMeshLocation + "/" + name + "_";
    }

    protected override void OnChangeLangUI(MageAppUILang newLang) {
		
        string uri = string.Empty;
		string suffix = (newLang != MageAppUILang.uni) ? System.Enum.GetName(newLang.GetType(), newLang) : "uni";

        if (!String.IsNullOrEmpty(rootMeshLocation)) {
            uri = _suffixMeshUri + suffix + "_mesh";
            Mesh mesh = Resources.Load<Mesh>(uri);
            if (mesh == null) { // switch 2 "default"
                suffix = "uni";
                uri = _suffixMeshUri + suffix + "_mesh";
                mesh = Resources.Load<Mesh>(uri);
                if (mesh == null) { // switch 2 root
                    suffix = AppSettings.instance.ui.defaultLangStr;
                    uri = _suffixMeshUri + suffix + "_mesh";
                    mesh = Resources.Load<Mesh>(uri);
                }
            }
            // When no mesh is found at any step the current mesh stays; a MeshFilter is added only
            // when there is a mesh to assign.
            if (mesh != null) {
                var meshFilter = GetComponent<MeshFilter>();
                if (meshFilter == null) {
                    meshFilter = gameObject.AddComponent<MeshFilter>();
                }
                meshFilter.sharedMesh = mesh;
            }
        }
        if (!String.IsNullOrEmpty(rootTextureLocation)) {
            if (_renderer == null) {
                _renderer = GetComponent<Renderer>();
            }
            if (_renderer != null) {
                // Renderer.material gives this renderer its own material instance, so other
                // objects sharing the material are unaffected.
                Material mat = _renderer.material;
                // The texture search starts from whatever suffix the mesh search ended on, so a
                // mesh that fell back to uni makes the texture start at uni too.
                uri = _suffixTextureUri + suffix;            
                Texture2D texture = Resources.Load<Texture2D>(uri);
                if (texture == null) { // switch to default
                    if (suffix != "uni") {
                        suffix = "uni";
                        uri = _suffixTextureUri + suffix;
                        texture = Resources.Load<Texture2D>(uri);
                    }
                    if (texture == null) { //switch to root
                        suffix = AppSettings.instance.ui.defaultLangStr;
                        uri = _suffixTextureUri + suffix;
                        texture = Resources.Load<Texture2D>(uri);
                    }
                }
                // A texture missing at every step is assigned as null.
                mat.mainTexture = texture;
                    string propName = string.Empty;
                    for (int i = 0; i < AppConfig.propAlphaTextureInShader.Length; i++) {
                        if (mat.HasProperty(AppConfig.propAlphaTextureInShader[i])) {
                            propName = AppConfig.propAlphaTextureInShader[i];
                            break;
                        }
                }
                // The alpha texture, named by the suffix plus _Alpha, goes into the first
                // AppConfig.propAlphaTextureInShader property the shader has; with none found, no
                // alpha texture is loaded.
                if (!string.IsNullOrEmpty(propName)) {
                    uri = _suffixTextureUri + suffix + "_Alpha";
                    texture = Resources.Load<Texture2D>(uri);
                    mat.SetTexture(propName, texture);
                }
            }
        }
    }
}
