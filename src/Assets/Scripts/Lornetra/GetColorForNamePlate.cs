/*
 * Gives this nameplate's border a random colour from a fixed palette that differs from the border
 * colours of four other nameplates found by name. Start fills colorList and reads each other
 * plate's Border child colour through GetRendererColor. It then draws colours with GetColor until
 * one matches none of them, and writes it to its own Border material. Any plate or renderer that
 * is not found leaves its stored colour at the all-zero default, which matches no palette entry
 * because every palette colour has alpha 1.
 */
using System.Collections.Generic;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Lornetra
{
    public class GetColorForNamePlate : MonoBehaviour
    {

        /// <summary>
        /// Entries set in the Inspector stay at the front; InitializeColorList appends its ten
        /// colours after them, and GetColor draws from the whole list.
        /// </summary>
        public List<Color> colorList = new List<Color>();

        Color _firstColor;
        Color _secondColor;
        Color _thirdColor;
        Color _backColor;

        private void Start()
        {
            // Must run before GetColor is first called, or the list may be empty to draw from.
            InitializeColorList();
            
            // The same lookup is repeated for plates 1 to 4; when FindChild returns null, the
            // matching field keeps its default colour.
            GameObject firstNamePlate = GameObject.Find("PODVESKA_1_CONTROL");
            GameObject childControl = MgUnityExtension.FindChild(firstNamePlate, "Border");
            if (childControl != null)
            {
                _firstColor = GetRendererColor(childControl);
            }

            GameObject secondNamePlate= GameObject.Find("PODVESKA_2_CONTROL");
            childControl = MgUnityExtension.FindChild(secondNamePlate, "Border");
            if (childControl != null)
            {
                _secondColor = GetRendererColor(childControl);
            }

            GameObject thirdNamePlate = GameObject.Find("PODVESKA_3_CONTROL");
            childControl = MgUnityExtension.FindChild(thirdNamePlate, "Border");
            if (childControl != null)
            {
                _thirdColor = GetRendererColor(childControl);
            }

            GameObject backNamePLate = GameObject.Find("PODVESKA_4_CONTROL");
            childControl = MgUnityExtension.FindChild(backNamePLate, "Border");
            if (childControl != null)
            {
                _backColor = GetRendererColor(childControl);
            }
            
            Color myColor = GetColor();

            if (_firstColor == myColor || _secondColor == myColor || _thirdColor == myColor || _backColor == myColor )
            {
                // Redraws until the colour differs from all four stored ones; at most four palette
                // entries can be excluded, so with ten entries a free colour always remains.
                while (_firstColor == myColor || _secondColor == myColor || _thirdColor == myColor || _backColor == myColor)
                {
                    myColor = GetColor();
                }
            }

            // Assumes this object has a Border child with a Renderer.
            Renderer borderRenderer = MgUnityExtension.FindChild(gameObject, "Border").GetComponent<Renderer>();

            // Renderer.material gives this renderer its own material instance, so only this
            // plate's colour changes.
            borderRenderer.material.SetColor("_Color", myColor);
        }

        /// <summary>
        /// Метод, который возвращает цвет 
        /// </summary>
        public Color GetColor()
        {
            // The integer Random.Range excludes the upper bound, so the index runs from 0 to Count
            // - 1.
            int colorIndex = Random.Range(0, colorList.Count);
            
            return colorList[colorIndex];
        }
        
        /// <summary>
        /// Метод, который заполняет лист цветов
        /// </summary>
        void InitializeColorList()
        {
            colorList.Add(new Color(1F, 0.94F, 0F, 1F));

            colorList.Add(new Color(1F, 0F, 0F, 1F));

            colorList.Add(new Color(1F, 0.45F, 0F, 1F));

            colorList.Add(new Color(1F, 0.63F, 0F, 1F));

            colorList.Add(new Color(0.5F, 0F, 1F, 1F));

            colorList.Add(new Color(0F, 0.78F, 1F, 1F));

            colorList.Add(new Color(0F, 0.13F, 1F, 1F));

            colorList.Add(new Color(0.43F, 0F, 0.43F, 1F));

            colorList.Add(new Color(0F, 1F, 0F, 1F));

            colorList.Add(new Color(0F, 0.86F, 0F, 1F));

        }


        /// <summary>
        /// Метод, который возвращает цвет объекта
        /// </summary>
        Color GetRendererColor(GameObject gameObject)
        {
            // Returned unchanged, with all components zero, when the object has no Renderer.
            Color currentColor = new Color();

            Renderer renderer = gameObject.GetComponent<Renderer>();

            if (renderer != null)
            {
                currentColor = renderer.material.GetColor("_Color");
            }
            return currentColor;
        }
    }
}
