/*
 * Runs once at startup to hand inspector-configured defaults to ProfilesManager. It collects the
 * value providers on the common and default-player objects, takes an optional crypter, and
 * initializes the manager with them and the profile version. The object destroys itself on every
 * path and skips all work when the manager is already initialized.
 */
using UnityEngine;
using Cyvatix.Tools;

namespace Cyvatix.Profiles
{
    /// <summary>
    /// Инициализация
    /// </summary>
    [AddComponentMenu("Cyvatix/Profile/ProfileInitialiser")]
    public class ProfileInitialiser : MonoBehaviour
    {
        [SerializeField]
        private CryptProvider crypt;

        /// <summary>
        /// Префаб игрока по умолчанию
        /// </summary>
        [SerializeField]
        private GameObject defaultPlayerFields;

        /// <summary>
        /// Префаб общих данных
        /// </summary>
        [SerializeField]
        private GameObject commonFields;

        /// <summary>
        /// Версия профиля
        /// </summary>
        [SerializeField]
        private float version;

        void Awake()
        {
            if (ProfilesManager.Instance.IsInitialized)
            {
                Destroy(this.gameObject);
                return;
            }
            // Without the default player object no initialization happens.
            if (this.defaultPlayerFields == null)
            {
                Debug.LogError("Не установлен префаб игрока по умолчанию.");
                Destroy(this.gameObject);
                return;
            }
            var commonProviders = this.commonFields.GetComponents<BaseValueProvider>();
            var defaultValues = this.defaultPlayerFields.GetComponents<BaseValueProvider>();
            // A missing CryptProvider passes null as the crypter.
            ICrypt crypt = this.crypt == null ? null : this.crypt.GetCrypt();
            ProfilesManager.Instance.Initialize(commonProviders, defaultValues, this.version, crypt);

            Destroy(this.gameObject);
        }

    }
}
