// Настройки сборки игры
public class ProjectSettings : GlobalSingletonBehaviour<ProjectSettings>
{
    /// <summary>
    /// Public fields set in the inspector on the persistent settings object.
    /// </summary>
    public string copyright;
    public bool isLORVOZA_Survey;
    public bool isTrophiesEnabled;
}
