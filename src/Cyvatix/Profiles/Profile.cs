namespace Cyvatix.Profiles
{
	/// <summary>
	/// Профиль
	/// </summary>
	public class Profile : PersistentObject
	{
	    // ID-ключ имени профиля
	    const string NAME = "name";

		private Profile()
		{
		}

		public string Name
		{
			get
			{
				return this.GetValue<string>(NAME);
			}
			set
			{
				this.SetValue(NAME, value);
			}
		}

		/// <summary>
		/// Создание профиля
		/// </summary>
		/// <param name="providerList">Список профилей-компонентов</param>
		/// <param name="name">Имя профиля</param>
		/// <returns>Профиль</returns>
		public static Profile Create(BaseValueProvider[] providerList, string name = "default")
		{
			Profile newProfile = new Profile();
			newProfile.Name = name;
			foreach (var provider in providerList)
				newProfile.SetValue(provider.Name, provider.GetValue());

			return newProfile;
		}
	}
}
