/*
 * Keeps a fixed array of GameObjects that are reused by toggling their active state. retrieve
 * hands out the next inactive one in round-robin order and giveup deactivates one. When every
 * object is active, the optional queue of oldest items supplies one to recycle.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DentedPixel {
    
	public class LeanPool {

		private int retrieveIndex=-1;
		private GameObject[] array;
		private Queue<GameObject> oldestItems;

		/// <summary>
		/// Creates count copies of the prefab under parent, all inactive, and returns the array it
		/// now manages.
		/// </summary>
		public GameObject[] init(GameObject prefab, int count, Transform parent=null, bool retrieveOldestItems=true) {
			array = new GameObject[count];
			if (retrieveOldestItems) {
				oldestItems = new Queue<GameObject>();
			}
			for (int i = 0; i < array.Length; i++) {
				GameObject go = GameObject.Instantiate(prefab, parent);
				go.SetActive(false);
				array[i] = go;
			}
			return array;
		}
		
		/// <summary>
		/// Takes over an existing array instead of instantiating copies.
		/// </summary>
		public void init(GameObject[] array, bool retrieveOldestItems=true) {
			this.array = array;
			if (retrieveOldestItems) {
				oldestItems = new Queue<GameObject>();
			}
		}

		public void giveup(GameObject go) {
			go.SetActive(false);
			oldestItems.Enqueue(go);
		}
		
		/// <summary>
		/// The scan begins one slot after the last index handed out and wraps around. Example: with
		/// 3 objects, retrieveIndex at 0 and slot 1 active, slot 2 is returned.
		/// </summary>
		public GameObject retrieve() {
			for (int i = 0; i < array.Length; i++) {
				retrieveIndex++;
				if(retrieveIndex>=array.Length)
					retrieveIndex=0;
				
				if (!array[retrieveIndex].activeSelf) {
                    GameObject go = array[retrieveIndex];
                    go.SetActive(true);
                    if (oldestItems != null) {
                        oldestItems.Enqueue(go);
                    }
                    return go;
				}
			}
			// Every slot is active, so the object retrieved earliest is returned while still
			// active and moved to the back of the queue. Without the queue the result is null.
			if (oldestItems != null) {
				GameObject oldest = oldestItems.Dequeue();
				oldestItems.Enqueue(oldest);
				return oldest;
			}
			return null;
		}

	}

}
