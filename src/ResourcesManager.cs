/*
 * Builds Resources.Load paths for sprites, prefabs, audio clips and client animator controllers
 * from world numbers, names and upgrade levels. Each getter returns whatever Resources.Load
 * yields, which is null when nothing is at the path. Only client animators are cached, in a
 * dictionary keyed by their path. LoadAllAnimatorsToCache fills that cache for client types 1
 * through 6 in the current scene's world.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourcesManager : LocalSingletonBehaviour<ResourcesManager>
{
    private Dictionary<string, RuntimeAnimatorController> c_ClientAnimators = new Dictionary<string, RuntimeAnimatorController>();

    public void DoInit() {
        // UnloadUnusedAssets starts an asynchronous unload that is not awaited here.
        Resources.UnloadUnusedAssets();
    }

    public Sprite GetIngridientSprite(Ingredient ing) {
        // The world number is unpadded in this path, for example "World2", unlike the World{0:00}
        // paths below.
        return Resources.Load<Sprite>(string.Format("{0}/{1}/World{2}/{3}", "Sprites", "Ingredients", TransitionManager.I.GetCurrentSceneWorld(), ing.SpriteId));
    }

    public Sprite GetCommonSprite(string title) {
        return Resources.Load<Sprite>(string.Format("Common/Game/{0}", title));
    }

    public Sprite GetEnvironmentSprite(int world, string name, int upgrade) {
        // Upgrade comes before name: world 3, name Bar and upgrade 2 give
        // "World03/Environment/2/Bar".
        return Resources.Load<Sprite>(string.Format("World{0:00}/Environment/{1}/{2}", world,upgrade,name));
    }
    public RuntimeAnimatorController GetClientAnimator(int type, int world) {
        // Type fills two slots: type 4 in world 2 gives "Animations/Clients/04/02/Client04".
        RuntimeAnimatorController animator = GetClientAnimatorFromCache(string.Format("Animations/Clients/{0:00}/{1:00}/Client{0:00}", type, world));

        // A cached world-1 animator is returned before any disk load is tried for the requested
        // world.
        if (animator == null) {
            animator = GetClientAnimatorFromCache(string.Format("Animations/Clients/{0:00}/{1:00}/Client{0:00}", type, 1));
        }

        if (animator != null) return animator;

        animator = Resources.Load<RuntimeAnimatorController>(string.Format("Animations/Clients/{0:00}/{1:00}/Client{0:00}", type, world));

        // A missing world falls back to world 1 on disk too. A null result is still stored, but a
        // null cache entry reads as a miss, so the next call loads from Resources again.
        if (animator == null) {
            animator = Resources.Load<RuntimeAnimatorController>(string.Format("Animations/Clients/{0:00}/{1:00}/Client{0:00}", type, 1));
            AddClientAnimatorToCache(string.Format("Animations/Clients/{0:00}/{1:00}/Client{0:00}", type, 1), animator);
        }
        else {
            AddClientAnimatorToCache(string.Format("Animations/Clients/{0:00}/{1:00}/Client{0:00}", type,world), animator);
        }
        return animator;
    }
    public GameObject GetObject(int world,string name, int upgrade) {
        // Name fills two slots: world 1, name Oven and upgrade 3 give
        // "World01/Objects/Oven/Prefabs/Oven_3".
        string localPath = string.Format("World{0:00}/Objects/{1}/Prefabs/{1}_{2}",world,name,upgrade);
        return Resources.Load<GameObject>(localPath);
    }
    public GameObject GetTutorialImplement(string name) {
        string localPath = string.Format("TutorialImplementations/TutorialImplement{0}", name);
        return Resources.Load<GameObject>(localPath);
    }
    public GameObject GetObject(int world, string folderObject, string fullNamePrefab) {
        string localPath = string.Format("World{0:00}/Objects/{1}/Prefabs/{2}", world, folderObject, fullNamePrefab);
        return Resources.Load<GameObject>(localPath);
    }
    public Sprite GetObjectSprite(int world, string name, string fullNamePrefab) {
        string localPath = string.Format("World{0:00}/Objects/{1}/Sprites/{2}", world, name, fullNamePrefab);
        return Resources.Load<Sprite>(localPath);
    }

    #region UI
    public GameObject GetUIPrefab(string title) {
        return Resources.Load<GameObject>(string.Format("Common/UI/Prefabs/{0}", title));
    }

    public Sprite GetUISprite(string title) {
        return Resources.Load<Sprite>(string.Format("Common/UI/Sprites/{0}", title));
    }

    public Sprite GetSpriteArtifact(int upgrade, string key) {
        return Resources.Load<Sprite>(string.Format("Common/UI/Sprites/Artifacts/{0}/{1}", upgrade, key));
    }
    #endregion

    public AudioClip GetMusic(string title) {
        return Resources.Load<AudioClip>(string.Format("Audio/Music/{0}", title));
    }

    public AudioClip GetSfx(string title) {
        return Resources.Load<AudioClip>(string.Format("Audio/Sfx/{0}", title));
    }

    public Sprite GetAchievmentIcon(string title, string value) {
        return Resources.Load<Sprite>(string.Format("Common/UI/Sprites/Achievments/{0}_{1}", title, value));
    }

    public void LoadAllAnimatorsToCache() {
        for(int i = 1; i<7; i++) {
            GetClientAnimator(i, TransitionManager.I.GetCurrentSceneWorld());
        }
    }

    RuntimeAnimatorController GetClientAnimatorFromCache(string key) {
        if (c_ClientAnimators.ContainsKey(key)) {
            return c_ClientAnimators[key];
        }
        else {
            return null;
        }
    }

    /// <summary>
    /// With overwrite left true, the default here, an existing key is replaced; with false, the
    /// first value stored is kept.
    /// </summary>
    void AddClientAnimatorToCache(string key, RuntimeAnimatorController animator, bool overwrite = true) {
        if (c_ClientAnimators.ContainsKey(key)) {
            if (overwrite) {
                c_ClientAnimators[key] = animator;
            }
        }
        else {
            c_ClientAnimators.Add(key, animator);
        }
    }
}
