using System.Collections.Generic;
using System.Linq;
using HutongGames.PlayMaker;
using SuperABC.Core;
using SuperABC.Helper;
using UnityEngine;

namespace SuperABC.MiniGames.HideAndSeek
{
    /// <summary>
    /// Sets up the silhouettes for the current letter. OnEnter collects the children of
    /// presetsContainer and clones the one named after the letter's first character into
    /// presetParent as storePreset. It bakes that character once with GenerateCharacter, then gives
    /// preset children 1 to 3 each a tinted copy under shadowParent through
    /// GetCopiesWithUniqMaterials. The baked object is destroyed afterwards. Each copy gets its own
    /// material coloured from SiluetteColorsContainer's random pick.
    /// </summary>
    [ActionCategory("SuperABC.HideAndSeek")]
    public class SilhouettesController : FsmStateAction
    {
        public FsmInt currentCharacterIndex;
        public UnityEngine.GameObject shadowParent;
        public UnityEngine.GameObject presetParent;
        public UnityEngine.GameObject presetsContainer;
        public FsmGameObject storePreset;

        private List<GameObject> _presetsList;
        private const string shaderName = "Custom/SiluetteShader";
        private const string partOfName = "_Shadow";
        private const string partOfBakedCharacterName = "_RendererImage";

        public override void OnEnter()
        {
            _presetsList = new List<GameObject>();
            foreach (Transform item in presetsContainer.transform)
            {
                _presetsList.Add(item.gameObject);
            }

            List<int> characterList = Alphabets.instance.GetCharacterListByLetterIndex(currentCharacterIndex.Value);
            string characterName = Alphabets.instance.ConvertIndexToCharacterName(characterList[0]);

            // FirstOrDefault returns null when no preset name equals the character name, so a
            // matching preset is needed for Instantiate to get an object.
            storePreset.Value = Object.Instantiate(_presetsList.FirstOrDefault(x => x.name == characterName));
            storePreset.Value.transform.SetParent(presetParent.transform);
            storePreset.Value.transform.localScale = Vector3.one;
            storePreset.Value.transform.localPosition = Vector3.zero;

            GameObject bakedCharacter = GenerateCharacter();

            // Child 0 of the preset gets no silhouette.
            GetCopiesWithUniqMaterials(bakedCharacter, storePreset.Value.transform.GetChild(1));
            GetCopiesWithUniqMaterials(bakedCharacter, storePreset.Value.transform.GetChild(2));
            GetCopiesWithUniqMaterials(bakedCharacter, storePreset.Value.transform.GetChild(3));

            Object.Destroy(bakedCharacter);
            Finish();
        }

        private GameObject GenerateCharacter()
        {
            // Repeats the same lookup OnEnter made, so it reaches the same character name.
            List<int> characterList = Alphabets.instance.GetCharacterListByLetterIndex(currentCharacterIndex.Value);
            string characterName = Alphabets.instance.ConvertIndexToCharacterName(characterList[0]);

            GameObject character = ContainerSingletone.instance.characterContainer.Find(x => x.name == characterName);
            character = Object.Instantiate(character.transform.GetChild(0).gameObject);
            character.transform.localPosition = Vector3.zero;
            Vector3 scale = character.transform.localScale;
            // Scale is reset to 1 but keeps a mirrored x sign. For example, a source scale of (-2,
            // 2, 2) becomes (-1, 1, 1).
            character.transform.localScale = scale.x > 0 ? new Vector3(1f, 1f, 1f) : new Vector3(-1f, 1f, 1f);

            // Only the baked result is kept. The unbaked clone is destroyed before returning.
            var bakedCharacter = BakeAndCloneCharacter.Instance.BakeCharacter(character);

            Object.Destroy(character);
            return bakedCharacter;
        }

        private void GetCopiesWithUniqMaterials(GameObject bakedCharacter, Transform presetTransform)
        {
            //create parent
            Transform parent = new GameObject(presetTransform.name + partOfName).transform;
            parent.SetParent(shadowParent.transform);
            // The holder takes the spot's position, and the copy inside it takes the spot's scale.
            parent.localPosition = presetTransform.localPosition;
            parent.localScale = Vector3.one;

            GameObject copy = Object.Instantiate(bakedCharacter);
            copy.transform.SetParent(parent);
            copy.transform.localPosition = Vector3.zero;
            copy.transform.localScale = presetTransform.localScale;
            // For example, a spot named A_1 gives A_RendererImage.
            copy.name = presetTransform.name.Split('_')[0] + partOfBakedCharacterName;

            Renderer rend = copy.GetComponent<Renderer>();

            // The baked texture is read before the material is replaced. It then serves as both
            // the main texture and the _AlphaMap of the new material.
            Texture bakedTexture = rend.material.mainTexture;

            var color = SiluetteColorsContainer.Instance.GetRandomColor();
            Color primaryColor = color.primaryColor;
           
            //set material
            Material mat = new Material(Shader.Find(shaderName));
            mat.color = new Color(primaryColor.r, primaryColor.g, primaryColor.b);
            mat.mainTexture = bakedTexture;
            mat.SetTexture("_AlphaMap", bakedTexture);

            rend.material = mat;
            var colorController = copy.GetComponent<ColorController>();
            // ColorController is added if missing, left disabled, and given the secondary colour
            // of the same random pair.
            if (!colorController)
            {
                colorController = copy.AddComponent<ColorController>();
            }
            colorController.enabled = false;
            colorController._secondColor = color.secondaryColor;
        }
    }
}
