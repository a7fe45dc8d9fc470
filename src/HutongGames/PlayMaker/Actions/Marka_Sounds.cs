/*
 * Plays a stamp's letter and syllable sounds one after another, pulsing the matching part with
 * BOX_SCALE for each. OnEnter builds the sound list from OneCharMode, onlySyl and the stamp's
 * children, and without onlySyl gathers those children under a new StampContainer. OnUpdate then
 * plays one entry every timeForLetter seconds and finishes after the last, with GetNeededChild
 * picking what to pulse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Beldero;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Boxes")]
	public class Marka_Sounds : FsmStateAction
	{
		[RequiredField]
        [Tooltip("Стамп с которым нужно взаимодействовать")]
		public FsmOwnerDefault owner;

		[RequiredField]
		[Tooltip("Имя слога")]
		public FsmString sylName;

        [RequiredField]
		[Tooltip("Сколько между сменами анимаций")]
		public FsmFloat timeForLetter;

        [RequiredField]
		[Tooltip("")]
		public FsmBool onlySyl = false;

		[RequiredField]
		[Tooltip("Громкость")]
		public FsmFloat volume;

        private List<String> sounds;
        private float _time;
        private int _counter;
        private Transform _go;
        private bool _isOneCharMode;
        private GameObject neededStamp;

        public override void OnEnter()
        {
            sounds = new List<String>();
            _go = Fsm.GetOwnerDefaultTarget(owner).transform;
            _isOneCharMode = PlayerPrefs.GetInt("OneCharMode") == 1;
            // A stamp named - has nothing to play.
            if (_go.name == "-")
            {
                Finish();
                return;
            }
            // если режим не букв
            if (!_isOneCharMode)
            {
                // In syllable mode without onlySyl, a stamp with several children gets one letter
                // sound per child, from the name of each child's first child past its first seven
                // characters, and the syllable comes last.
                if (!onlySyl.Value)
                {
                    // додаємо до букв назви файлів(окрім останньої - вона додається нижче)
                    if (_go.childCount != 1)
                        for (int i = 0; i < _go.childCount; i++)
                            sounds.Add(_go.GetChild(i).GetChild(0).name.Substring(7));
                    sounds.Add(sylName.Value);
                }
                else
                    sounds.Add(sylName.Value);
            }
            else
            {
                // Letter mode plays only with onlySyl set; the single sound comes from the stamp's
                // own name.
                if (onlySyl.Value == false)
                {
                    Finish();
                    return;
                }
                else
                    sounds.Add(_go.name.Substring(7));
            }
            _counter = 0;
            _time = 0;
            if (!onlySyl.Value)
            {
                GameObject stampContainer = new GameObject("StampContainer");
                stampContainer.transform.position = _go.position;
                stampContainer.transform.parent = _go;
                stampContainer.transform.localScale = Vector3.one;
                // The container was added as the last child, so moving child 0 until one child is
                // left moves every other child into it.
                while (_go.childCount > 1)
                    _go.GetChild(0).parent = stampContainer.transform;
                stampContainer.AddComponent<Animation>();
            }
            // если оф - переходимо на наступний дитинний обьект
            // The container exists only without onlySyl; with it the stamp itself stays.
            if (!_isOneCharMode && !onlySyl.Value)
                _go = _go.GetChild(0);
        }

        public override void OnUpdate()
        {
            _time += Time.deltaTime;
            // Entry n plays once the elapsed time exceeds n times timeForLetter; with 0.5 and
            // three entries they play on the first frame, after 0.5 s and after 1 s.
            if (_time > timeForLetter.Value * _counter)
            {
                // The && binds first: every entry but the last uses Letters in syllable mode
                // without onlySyl, and letter mode always does; for ru the first entry also does
                // when the stamp has one child or a LETTER_ name.
                string type = _counter != sounds.Count - 1 && !onlySyl.Value || _isOneCharMode ? "Letters/" : "Syllables/";
                if (AppState.instance.currentLangStr == "ru" && _counter == 0)
                    if (_go.childCount == 1 || _go.name.Contains("LETTER_"))
                        type = "Letters/";
                
                PlaySound(type, sounds[_counter]);

                GetNeededChild(out neededStamp);

                if (neededStamp != null)
                    ScenarioUtils.PlayWithSound(neededStamp, "BOX_SCALE", 1f);
                else
                    Debug.Log("Cant Play BOX_SCALE");
                
                _counter++;
            }
            if (_counter >= sounds.Count || (_counter == sounds.Count && sounds.Count == 1))
                Finish();
        }

        private void PlaySound(string type, string name)
        {
            // For example Sounds/Syllables/ru/ plus the name; a missing clip is skipped with no
            // sound.
            string path = "Sounds/" + type + AppState.instance.currentLangStr + "/" + name;
            AudioClip clip = Resources.Load(path) as AudioClip;
            if (clip != null)
                ScenarioUtils.PlaySound(clip, volume.Value, 1f);
        }

        private void GetNeededChild(out GameObject result)
        {
            if(_isOneCharMode)
            {
                result = _go.gameObject.FindChild("BODY_CONTROL");
            }
            else if (_counter != _go.childCount && _go.childCount != 1 && !onlySyl.Value)
            {
                result = _go.GetChild(_counter).gameObject.FindChild("BODY_CONTROL");
            }
            else
            {
                result = _go.gameObject;
            }

            if (result)
                Debug.Log(string.Format("Child is {0}", result.name));
        }
	}
}
