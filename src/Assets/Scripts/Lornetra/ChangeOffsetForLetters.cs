/*
 * Repositions and rescales a pair of letter objects, a white letter and a letter, once when the
 * PlayMaker state is entered, using fixed tables keyed by name. The white letter's name, with
 * "(Clone)" removed, is the key for every table. With isJelly set, only the white letter gets the
 * jelly offset and scale. In that case a jellyType containing "TREUG" lowers both objects by
 * another 100 local units. Otherwise each object gets its own trash offset and scale. Offsets add
 * to the current local position, so every entry shifts the objects again, while a found scale
 * replaces the current one.
 */
using UnityEngine;

namespace Assets.Scripts.Lornetra
{
    /// <summary>
    /// PlayMaker action that does all its work in OnEnter and calls Finish there, so it has no
    /// per-frame step.
    /// </summary>
    public class ChangeOffsetForLetters : HutongGames.PlayMaker.FsmStateAction
    {
        /// <summary>
        /// Defaults to true, which selects the jelly tables; false selects the four trash tables.
        /// </summary>
        public HutongGames.PlayMaker.FsmBool isJelly = true;
        public HutongGames.PlayMaker.FsmGameObject whiteLetter;
        public HutongGames.PlayMaker.FsmGameObject letter;
        /// <summary>
        /// Read only in the jelly branch, and only tested for containing "TREUG".
        /// </summary>
        public HutongGames.PlayMaker.FsmString jellyType;

        /// <summary>
        /// Private holders for the looked-up values; OnEnter fills them and passes them straight to
        /// ChangeParams.
        /// </summary>
        private Vector3 _whiteLetterOffset, _whiteLetterScale;
        private Vector3 _letterOffset, _letterScale;

        public override void OnEnter()
        {
            // Replace removes every "(Clone)" that Unity adds to instantiated names, so
            // "YO(Clone)" becomes "YO". Matching in the tables is exact and case-sensitive, so any
            // other suffix misses them all. This key is also used for the letter object in the
            // trash branch.
            var currentName = whiteLetter.Value.name.Replace("(Clone)", string.Empty);
            if (isJelly.Value)
            {
                _whiteLetterOffset = ChangeOffsetInJelly(currentName);
                _whiteLetterScale = ChangeScaleInJelly(currentName);
                // Worked case: key "YO" gives offset (-31,-87,0) and scale (0.82,0.80,1). With
                // "TREUG" the offset becomes (-31,-187,0). The letter object moves by the bare
                // (0,-100,0) because it has no jelly table.
                if (jellyType.Value.Contains("TREUG"))
                {
                    _whiteLetterOffset += new Vector3(0,-100,0);
                    // Moved directly rather than through ChangeParams, so the letter's scale is
                    // never touched in the jelly branch.
                    letter.Value.transform.localPosition += new Vector3(0,-100,0);
                }
                ChangeParams(whiteLetter, _whiteLetterOffset, _whiteLetterScale);
            }
            else
            {
                // Both objects use separate tables with the same key. For "K" the letter moves by
                // (-44.5,0,0) and takes scale (0.24,0.245,1). The white letter moves by (-50,0,0)
                // and keeps its scale, because "K" is absent from the white scale table.
                _letterOffset = ChangeOffsetInTrash(currentName);
                _whiteLetterOffset = ChangeWhiteOffsetInTrash(currentName);
                _letterScale = ChangeScaleInTrash(currentName);
                _whiteLetterScale = ChangeWhiteScaleInTrash(currentName);
                ChangeParams(letter, _letterOffset, _letterScale);
                ChangeParams(whiteLetter, _whiteLetterOffset, _whiteLetterScale);

            }
            Finish();
        }

        /// <summary>
        /// Adds the offset to localPosition, which is relative to the parent, so a zero offset
        /// leaves the object in place. Vector3.zero is the "no entry" signal for scale, so a
        /// missing key keeps the current scale and no table can set a scale of zero.
        /// </summary>
        private void ChangeParams(HutongGames.PlayMaker.FsmGameObject neededObject, Vector3 newOffset, Vector3 newScale)
        {
            neededObject.Value.transform.localPosition += newOffset;
            if (newScale != Vector3.zero)
                neededObject.Value.transform.localScale = newScale;
        }

        #region jelly settings
        /// <summary>
        /// Jelly offsets for the white letter; any key not listed returns Vector3.zero. For
        /// example, "CH" shifts it 177 units right and "U.." lowers it 103 units.
        /// </summary>
        private Vector3 ChangeOffsetInJelly(string name)
        {
            var result = Vector3.zero;
            switch (name)
            {
                case "B'":result = new Vector3(-38f, 0f, 0f);break;
                case "SHH": result = new Vector3(0f, -36f, 0f); break;
                case "YO": result = new Vector3(-31f, -87f, 0f); break;
                case "P": result = new Vector3(-158f, 0f, 0f); break;
                case "U'": result = new Vector3(-61f, 0f, 0f); break;
                case "CH": result = new Vector3(177f, 0f, 0f); break;
                case "G'": result = new Vector3(-121f, -7f, 0f); break;
                case "D'": result = new Vector3(0f, 59f, 0f); break;
                case "J'": result = new Vector3(0f, -61f, 0f); break;
                case "K": result = new Vector3(-161f, 0f, 0f); break;
                case "YU": result = new Vector3(125f, 0f, 0f); break;
                case "YA": result = new Vector3(14f, 0f, 0f); break;
                case "R": result = new Vector3(17f, 0f, 0f); break;
                case "F": result = new Vector3(-22f, 0f, 0f); break;
                case "A..": result = new Vector3(0f, -91f, 0f); break;
                case "O..": result = new Vector3(0f, -82f, 0f); break;
                case "U..": result = new Vector3(0f, -103f, 0f); break;
                case "N~": result = new Vector3(0f, -21f, 0f); break;
                case "S.": result = new Vector3(7f, -60f, 0f); break;
                case "G^": result = new Vector3(4f, -41f, 0f); break;
                case "I..": result = new Vector3(0f, -28f, 0f); break;
                case "C..": result = new Vector3(18f, -11f, 0f); break;
            }

            return result;
        }

        /// <summary>
        /// Jelly scales, each with z of 1. Some keys such as "I", "G", "W", "U" and "S" appear here
        /// but not among the offsets, so those letters are rescaled without moving.
        /// </summary>
        private Vector3 ChangeScaleInJelly(string name)
        {
            var result = Vector3.zero;
            switch (name)
            {
                case "B'": result = new Vector3(0.81f, 0.79f, 1f); break;
                case "YO": result = new Vector3(0.82f, 0.80f, 1f); break;
                case "P": result = new Vector3(0.82f, 0.80f, 1f); break;
                case "CH": result = new Vector3(0.83f, 0.80f, 1f); break;
                case "G'": result = new Vector3(0.86f, 0.79f, 1f); break;
                case "J'": result = new Vector3(0.80f, 0.78f, 1f); break;
                case "K": result = new Vector3(0.82f, 0.80f, 1f); break;
                case "YA": result = new Vector3(0.85f, 0.8f, 1f); break;
                case "R": result = new Vector3(0.82f, 0.8f, 1f); break;
                case "I": result = new Vector3(1.1f, 0.8f, 1f); break;
                case "G": result = new Vector3(0.75f, 0.75f, 1f); break;
                case "F": result = new Vector3(0.9f, 0.8f, 1f); break;
                case "A..": result = new Vector3(0.8f, 0.75f, 1f); break;
                case "O..": result = new Vector3(0.8f, 0.75f, 1f); break;
                case "W": result = new Vector3(0.76f, 0.76f, 1f); break;
                case "U": result = new Vector3(0.78f, 0.76f, 1f); break;
                case "U..": result = new Vector3(0.79f, 0.77f, 1f); break;
                case "S.": result = new Vector3(0.82f, 0.76f, 1f); break;
                case "S": result = new Vector3(0.76f, 0.76f, 1f); break;
                case "G^": result = new Vector3(0.8f, 0.77f, 1f); break;
                case "I..": result = new Vector3(1f, 0.78f, 1f); break;
                case "C..": result = new Vector3(0.77f, 0.76f, 1f); break;
            }

            return result;
        }
        #endregion

        #region trash settings
        /// <summary>
        /// Trash offsets for the letter object; only the twelve listed keys move it, all others
        /// return zero.
        /// </summary>
        private Vector3 ChangeOffsetInTrash(string name)
        {
            var result = Vector3.zero;
            switch (name)
            {
                case "G'": result = new Vector3(-23f, 0f , 0f); break;
                case "D'": result = new Vector3(0f, 22f, 0f); break;
                case "J'": result = new Vector3(0f, 1f, 0f); break;
                case "K": result = new Vector3(-44.5f, 0f, 0f); break;
                case "H": result = new Vector3(0f, 1f, 0f); break;
                case "P": result = new Vector3(-40f, 0f, 0f); break;
                case "C": result = new Vector3(-8f, 0f, 0f); break;
                case "U'": result = new Vector3(-16f, 0f, 0f); break;
                case "C'": result = new Vector3(10f, -4f, 0f); break;
                case "CH": result = new Vector3(51f, 0f, 0f); break;
                case "SHH": result = new Vector3(14f, 0f, 0f); break;
                case "YU": result = new Vector3(34f, 0f, 0f); break;

            }

            return result;
        }

        /// <summary>
        /// Trash offsets for the white letter. They differ from the letter's values for the same
        /// key, e.g. "CH" is 57 here against 51. "J'" and "H" are absent, so for those keys only
        /// the letter moves.
        /// </summary>
        private Vector3 ChangeWhiteOffsetInTrash(string name)
        {
            var result = Vector3.zero;
            switch (name)
            {
                case "G'": result = new Vector3(-27f, 0f , 0f); break;
                case "D'": result = new Vector3(0f, 26f, 0f); break;
                case "K": result = new Vector3(-50f, 0f, 0f); break;
                case "P": result = new Vector3(-45f, 0f, 0f); break;
                case "C": result = new Vector3(-7f, 0f, 0f); break;
                case "U'": result = new Vector3(-18f, 0f, 0f); break;
                case "C'": result = new Vector3(12f, 0f, 0f); break;
                case "CH": result = new Vector3(57f, 0f, 0f); break;
                case "SHH": result = new Vector3(15f, 0f, 0f); break;
                case "YU": result = new Vector3(36f, 0f, 0f); break;

            }

            return result;
        }

        /// <summary>
        /// Trash scales for the white letter; unlisted keys return zero, so ChangeParams keeps the
        /// existing scale.
        /// </summary>
        private Vector3 ChangeWhiteScaleInTrash(string name)
        {
            var result = Vector3.zero;
            switch (name)
            {
                case "B": result = new Vector3(0.275f, 0.270f, 1f); break;
                case "B'": result = new Vector3(0.275f, 0.270f, 1f); break;
                case "G'": result = new Vector3(0.27f, 0.255f, 1f); break;
                case "D'": result = new Vector3(0.23f,0.24f, 1f); break;
                case "E'": result = new Vector3(0.24f, 0.24f, 1f); break;
                case "YO": result = new Vector3(0.24f, 0.24f, 1f); break;
                case "ZH": result = new Vector3(0.24f, 0.24f, 1f); break;
                case "J'": result = new Vector3(0.24f, 0.24f, 1f); break;
                case "M": result = new Vector3(0.24f, 0.24f, 1f); break;
                case "H": result = new Vector3(0.269f, 0.265f, 1f); break;
                case "P'": result = new Vector3(0.266f, 0.265f, 1f); break;
                case "P": result = new Vector3(0.275f, 0.270f, 1f); break;
                case "C'": result = new Vector3(0.277f, 0.270f, 1f); break;
                case "SH": result = new Vector3(0.237f, 0.240f, 1f); break;
                case "SHH": result = new Vector3(0.237f, 0.240f, 1f); break;
                case "YU": result = new Vector3(0.23f, 0.23f, 1f); break;
                case "YA": result = new Vector3(0.275f, 0.27f, 1f); break;
                case "I": result = new Vector3(0.35f, 0.27f, 1f); break;
                case "J": result = new Vector3(0.3f, 0.27f, 1f); break;
                case "W": result = new Vector3(0.21f, 0.21f, 1f); break;
                case "A..": result = new Vector3(0.24f, 0.23f, 1f); break;
                case "O..": result = new Vector3(0.24f, 0.23f, 1f); break;
                case "U..": result = new Vector3(0.24f, 0.23f, 1f); break;
                case "N~": result = new Vector3(0.24f, 0.23f, 1f); break;
                case "I..": result = new Vector3(0.27f,0.23f, 1f); break;
                case "C..": result = new Vector3(0.24f, 0.23f, 1f); break;

            }

            return result;
        }

        /// <summary>
        /// Trash scales for the letter object, again zero, meaning unchanged, for any key not
        /// listed.
        /// </summary>
        private Vector3 ChangeScaleInTrash(string name)
        {
            var result = Vector3.zero;
            switch (name)
            {
                case "D'": result = new Vector3(0.21f, 0.21f, 1f); break;
                case "E": result = new Vector3(0.24f, 0.25f,1f); break;
                case "E'": result = new Vector3(0.217f, 0.227f, 1f); break;
                case "ZH": result = new Vector3(0.21f, 0.21f, 1f); break;
                case "Z'": result = new Vector3(0.24f, 0.25f, 1f); break;
                case "I'": result = new Vector3(0.247f, 0.247f,1f); break;
                case "J'": result = new Vector3(0.22f, 0.226f, 1f); break;
                case "K": result = new Vector3(0.24f, 0.245f, 1f); break;
                case "M": result = new Vector3(0.22f, 0.22f, 1f); break;
                case "H": result = new Vector3(0.249f, 0.245f, 1f); break;
                case "P'": result = new Vector3(0.245f, 0.245f, 1f); break;
                case "C": result = new Vector3(0.246f, 0.25f, 1f); break;
                case "T": result = new Vector3(0.251f, 0.250f, 1f); break;
                case "U'": result = new Vector3(0.245f, 0.248f, 1f); break;
                case "C'": result = new Vector3(0.256f, 0.238f, 1f); break;
                case "CH": result = new Vector3(0.245f, 0.25f, 1f); break;
                case "SH": result = new Vector3(0.22f, 0.22f, 1f); break;
                case "SHH": result = new Vector3(0.22f, 0.22f, 1f); break;
                case "YO": result = new Vector3(0.215f, 0.227f, 1f); break;
                case "YU": result = new Vector3(0.215f, 0.21f, 1f); break;
                case "W": result = new Vector3(0.19f, 0.19f, 1f); break;
                case "A..": result = new Vector3(0.22f, 0.22f, 1f); break;
                case "O..": result = new Vector3(0.22f, 0.22f, 1f); break;
                case "U..": result = new Vector3(0.22f, 0.22f, 1f); break;
                case "N~": result = new Vector3(0.22f, 0.22f, 1f); break;
                case "I..": result = new Vector3(0.22f,0.22f, 1f); break;
                case "C..": result = new Vector3(0.22f,0.22f, 1f); break;

            }

            return result;
        }
        #endregion


    }
}
