using RENDATIA;

namespace HGL
{
    // Тот же менеджер окон под именем HGL: оба одиночки указывают на один объект
    public class HGL_WindowManager : RENDATIA_WindowManager
    {
        public override void DoAwake()
        {
            base.DoAwake();
            LocalSingletonBehaviour<HGL_WindowManager>.I = this;
        }
    }
}
