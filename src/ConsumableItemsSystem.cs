/*
 * Spawns consumable pickups lazily around the camera by using the child transforms of this object
 * as spawn points, each carrying a SetItemType. Awake builds the parallel spawn-point lists, and
 * Start builds a pool of inactive item objects and caches the camera manager. A repeating
 * coroutine then checks a window of spawn points around the last one seen. Visible points take an
 * item from the pool, and points that leave the view return theirs by deactivating it. The
 * coroutine starts from Start when there is no SceneController, and otherwise from the scene
 * controller's after-load event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ScriptableObjects;
using UnityEngine;
using Random = UnityEngine.Random;

public class ConsumableItemsSystem : MonoBehaviour
{
    /// <summary>
    /// Prefab and count used once by MakePool to pre-instantiate every pooled item.
    /// </summary>
    [Serializable]
    public class Pool
    {
        public GameObject ItemPrefab;
        public int size;
    }

    public CameraManager Cam;
    /// <summary>
    /// Seconds between two visibility passes of CheckCameraView.
    /// </summary>
    public float VisibilityCheckDuration = 0.1f;
    /// <summary>
    /// Number of spawn points checked on each side of the last visible point per pass.
    /// </summary>
    public int CheckRange = 10;
    /// <summary>
    /// Index-aligned with SetTypeList, so children[i] is the transform of SetTypeList[i].
    /// </summary>
    List<Transform> children;
    public List<SetItemType> SetTypeList { get; private set; }
    List<ItemType> PoolList;
    public ConsumableItemsContainerScriptableObj ItemsContainer;
    public Pool ItemsPool;

    /// <summary>
    /// Subscribes only when a SceneController exists; without one, Start launches the coroutine
    /// directly instead.
    /// </summary>
    private void OnEnable()
    {
        if (SceneController.Instance != null)
        {
            SceneController.Instance.AfterSceneLoad += OnAfterSceneLoad;
        }
    }

    private void OnAfterSceneLoad(SceneNamesEnum obj)
    {
        StartCoroutine(CheckCameraView(VisibilityCheckDuration));
    }

    private void OnDisable()
    {
        if (SceneController.Instance != null)
        {
            SceneController.Instance.AfterSceneLoad -= OnAfterSceneLoad;
        }
    }

    void Awake()
    {
        MakeSpawnPOintsList();
    }

    void Start()
    {
        MakePool();
        Cam = Camera.main.GetComponent<CameraManager>();
        if (SceneController.Instance == null)
        {
            StartCoroutine(CheckCameraView(VisibilityCheckDuration));
        }
    }

    private void MakePool()
    {
        PoolList = new List<ItemType>();
        GameObject poolParent = new GameObject();
        poolParent.name = "Pool";
        for (int i = 0; i < ItemsPool.size; i++)
        {
            var item = Instantiate(ItemsPool.ItemPrefab);
            item.SetActive(false);
            PoolList.Add(item.GetComponent<ItemType>());
            item.transform.SetParent(poolParent.transform);
        }
    }

    /// <summary>
    /// Every direct child must carry a SetItemType, because the component is dereferenced straight
    /// away to hand it the shared items container.
    /// </summary>
    private void MakeSpawnPOintsList()
    {
        children = new List<Transform>();
        SetTypeList = new List<SetItemType>();
        int childCount = transform.childCount;
        for (int j = 0; j < childCount; j++)
        {
            children.Add(transform.GetChild(j));
            SetTypeList.Add(children[j].gameObject.GetComponent<SetItemType>());
            SetTypeList[j].ConsumableSOContainer = ItemsContainer;
        }
    }

    /// <summary>
    /// Destroys the first child of each spawn point immediately, so every spawn point must have at
    /// least one child when this is called.
    /// </summary>
    public void DestroyAllItems()
    {
        int childCount = transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            DestroyImmediate(transform.GetChild(i).GetChild(0).gameObject);
        }
    }


    /// <summary>
    /// Asks each spawn point to set its own type from the container; this path does not touch the
    /// pool.
    /// </summary>
    public void SpawnAllItems()
    {
        int childCount = transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            transform.GetChild(i).GetComponent<SetItemType>().SetType(ItemsContainer);
        }
    }

    /// <summary>
    /// Prefers an inactive pooled item that already has the requested type, so it only needs moving
    /// and activating. Otherwise it takes any inactive item and reskins it by copying the mesh from
    /// the first container prefab whose type matches. If no prefab matches, that item is still
    /// returned active with its old type.
    /// </summary>
    public ItemType SpawnFromPool(SetItemType typeSetter)
    {
        // Dropping happens before the position is read, so the item appears at the grounded spot.
        if (typeSetter.DropItem)
        {
            DropToTheGround(typeSetter);
        }

        var result = PoolList.FirstOrDefault(item => item.ItemTypeEnum == typeSetter.ItemTypeEnum && !item.gameObject.activeInHierarchy);
        if (result != null)
        {
            result.SetItemTypeLink = typeSetter;
            result.transform.position = typeSetter.transform.position;
            result.transform.rotation = typeSetter.transform.rotation;
            result.gameObject.SetActive(true);
            return result;
        }

        result = PoolList.FirstOrDefault(item => !item.gameObject.activeInHierarchy);
        result.transform.position = typeSetter.transform.position;
        result.transform.rotation = typeSetter.transform.rotation;
        result.gameObject.SetActive(true);
        int count = ItemsContainer.ItemsPerfab.Count;
        for (int i = 0; i < count; i++)
        {
            ItemType item = ItemsContainer.ItemsPerfab[i].GetComponent<ItemType>();
            if (item.ItemTypeEnum == typeSetter.ItemTypeEnum)
            {
                result.Mesh.sharedMesh = item.Mesh.sharedMesh;
                result.ItemTypeEnum = typeSetter.ItemTypeEnum;
                result.name = typeSetter.ItemTypeEnum.ToString();
                result.Value = typeSetter.Value;
                result.SetItemTypeLink = typeSetter;
                return result;
            }
        }

        return result;
    }

    /// <summary>
    /// Casts a ray straight down for up to 1000 units and moves the spawn point one unit above the
    /// hit. With no hit, the point stays where it is.
    /// </summary>
    private void DropToTheGround(SetItemType target)
    {
        var traget = target.transform;
        if (Physics.Raycast(traget.position, Vector3.down, out var hit, 1000))
        {
            traget.position = hit.point + Vector3.up;
        }
    }

    /// <summary>
    /// Returns the index of the first spawn point in view, or 0 when none is visible, which starts
    /// the window at the list's head.
    /// </summary>
    private int GetFirstVisibleItemIndex()
    {
        for (int i = 0; i < children.Count; i++)
        {
            if (Cam.IsVisibleFromCamera(children[i].position))
            {
                return i;
            }
        }

        return 0;
    }

    /// <summary>
    /// The window is computed once per pass. For example, with lastActiveItemIndex 3, CheckRange 10
    /// and 8 spawn points, the end is clamp(13, 3, 8) = 8 and the start is clamp(-7, 0, 3) = 0, so
    /// points 0 to 7 are checked. Each visible point moves lastActiveItemIndex, which shifts the
    /// window for the next pass and keeps it following the camera.
    /// </summary>
    IEnumerator CheckCameraView(float duration)
    {
        var wait = new WaitForSeconds(duration);
        int lastActiveItemIndex = GetFirstVisibleItemIndex();
        while (true)
        {
            int checkEnd = lastActiveItemIndex + CheckRange;
            checkEnd = Mathf.Clamp(checkEnd, lastActiveItemIndex, children.Count);
            int checkStart = lastActiveItemIndex - CheckRange;
            checkStart = Mathf.Clamp(checkStart, 0, lastActiveItemIndex);
            for (int i = checkStart; i < checkEnd; i++)
            {
                SetItemType target = SetTypeList[i];
                // Picked-up points are skipped entirely, so they never respawn or get deactivated
                // here.
                if (target.SpawnedObjDetails.IsPickedUp == false)
                {
                    if (Cam.IsVisibleFromCamera(children[i].position))
                    {
                        lastActiveItemIndex = i;
                        if (target.SpawnedObjDetails.IsSpawned == false)
                        {
                            target.SpawnedObjDetails.SpawnedObjLink = SpawnFromPool(target).gameObject;
                            target.SpawnedObjDetails.IsSpawned = true;
                        }
                    }
                    else
                    {
                        // Deactivating the object is what returns it to the pool, because
                        // SpawnFromPool only takes inactive items.
                        if (target.SpawnedObjDetails.IsSpawned)
                        {
                            target.SpawnedObjDetails.IsSpawned = false;
                            target.SpawnedObjDetails.SpawnedObjLink.SetActive(false);
                            target.SpawnedObjDetails.SpawnedObjLink = null;
                        }
                    }
                }
            }

            yield return wait;
        }
    }
}
