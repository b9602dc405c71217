/*
 * Collects words, then shows them as labels that travel to a target and score on arrival.
 * AddWordToList buffers words until PublishList spawns one label per word, inside wordGrid or at a
 * spawn origin. After pauseTime, a coroutine enables the per-frame movement in Update. Each word
 * that reaches tweenTarget spawns wordFX, is destroyed and raises WORD_SCORED; once none remain,
 * the view clears itself, restores the grid position and raises WORDS_FINISHED.
 */
using UnityEngine;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class WordMeterWordListView : View
	{
		[Inject]
		public IEventDispatcher dispatcher{ get; set; }

		public GameObject wordPrefab;
		public UIGrid wordGrid;
		public GameObject wordFloatPanel;
		public Transform wordFX;
		public Transform tweenTarget;
		public Transform[] spawnOrigins;
		public float tweenSpeed = 1.0f;
		public bool spawnWordsInGrid;
		public float pauseTime;
		public AudioSource audioSource;
		public const string WORD_SCORED = "WORD_SCORED";
		public const string WORDS_FINISHED = "WORDS_FINISHED";
		private bool isTweening;
		private List<GameObject> spawnedWords;
		private Vector3 gridOrigPos;
		private List<string> wordList;
		private AudioClip chime;
		
		public void init()
		{
			// Forces grid mode regardless of the Inspector value, and records the grid's start
			// position for the reset after each run.
			spawnWordsInGrid = true;
			gridOrigPos = wordGrid.transform.position;
			wordList = new List<string>();
		}

		public void SetChime(AudioClip chime)
		{
			DestroyChime();
			this.chime = chime;
			audioSource.clip = chime;
		}

		public void DestroyChime()
		{
			if(audioSource.clip != null)
			{
				Destroy(audioSource.clip);
				audioSource.clip = null;
			}
		}

		public void AddWordToList(string word)
		{
			wordList.Add(word);
		}

		public void PublishList()
		{
			SpawnWords(wordList);
			// A fresh list means words added during the animation wait for the next PublishList.
			wordList = new List<string>();
		}

		private void Clear()
		{
			wordList = new List<string>();
			foreach(GameObject word in spawnedWords)
			{
				Destroy(word);
			}
			spawnedWords = new List<GameObject>();
			//and any remaining objects...
			List<Transform> words = wordGrid.GetChildList();
			foreach(Transform word in words)
			{
				NGUITools.DestroyImmediate(word.gameObject);
			}
		}
		
		private void SpawnWords(List<string> words)
		{
			SpawnWords(words, 0);
		}

		private void SpawnWords(List<string> words, int origin)
		{
			spawnedWords = new List<GameObject>();
			foreach(string word in words)
			{
				GameObject wordInstance = GameObject.Instantiate(wordPrefab);
				wordInstance.name = word;
				wordInstance.GetComponent<UILabel>().text = word;
				// Parented beside wordFloatPanel first; in grid mode it is moved under wordGrid
				// instead.
				wordInstance.transform.parent = wordFloatPanel.transform.parent;
				if(spawnWordsInGrid)
				{
					wordInstance.transform.parent = wordGrid.transform;
				}
				else
				{
					if(origin < spawnOrigins.Length)
					{
						wordInstance.transform.position = spawnOrigins[origin].transform.position;
					}
					else
					{
						Debug.LogError("Origin doesn't exist");
					}
				}
				wordInstance.transform.localScale = Vector3.one;
				spawnedWords.Add(wordInstance);
			}

			if(spawnWordsInGrid)
			{
				wordGrid.Reposition();
			}
			// The coroutine can only start on an active object; if this one is inactive,
			// isTweening stays false and nothing moves.
			if(this.gameObject.activeInHierarchy){
				StartCoroutine(PauseBeforeTween());
			}
		}

		private System.Collections.IEnumerator PauseBeforeTween(){
			yield return new WaitForSeconds(pauseTime);
			isTweening = true;
		}

		void Update () 
		{
			if(isTweening)
			{
				if(spawnWordsInGrid)
				{
					// The whole grid rises by tweenSpeed units per second; a word scores once its
					// world y passes tweenTarget's y, and only this mode plays the chime.
					wordGrid.transform.Translate(new Vector3(0, Time.deltaTime * tweenSpeed, 0));
					for(int i = 0; i < spawnedWords.Count; i++)
					{
						if(spawnedWords[i].transform.position.y > tweenTarget.position.y)
						{
							Instantiate(wordFX, tweenTarget.position, Quaternion.identity);
							Destroy(spawnedWords[i]);
							// RemoveAt shifts the next word into index i, so that word is checked
							// on the following frame.
							spawnedWords.RemoveAt(i);
							if(audioSource != null && audioSource.clip != null)
							{
								audioSource.PlayOneShot(audioSource.clip);
							}
							dispatcher.Dispatch(WORD_SCORED);
						}
					}
				}
				else
				{
					for(int i = 0; i < spawnedWords.Count; i++)
					{
						// Each frame covers a fraction deltaTime*tweenSpeed of the remaining
						// distance, about 1/60 at 60 fps with speed 1, so words slow down and
						// score within 0.1 units of the target.
						spawnedWords[i].transform.position = Vector3.Lerp(spawnedWords[i].transform.position, tweenTarget.position, Time.deltaTime * tweenSpeed);
						if(Vector3.Distance(spawnedWords[i].transform.position, tweenTarget.position) < 0.1f)
						{
							Instantiate(wordFX, tweenTarget.position, Quaternion.identity);
							Destroy(spawnedWords[i]);
							spawnedWords.RemoveAt(i);
							dispatcher.Dispatch(WORD_SCORED);
						}
					}
				}
				// An empty publish also ends here on the first tweening frame, raising
				// WORDS_FINISHED with no words scored.
				if(spawnedWords.Count < 1)
				{
					isTweening = false;
					Clear();
					wordGrid.transform.position = gridOrigPos;
					dispatcher.Dispatch(WORDS_FINISHED);
				}
			}
		}
	}
}
