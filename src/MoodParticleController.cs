/*
 * Plays a single mood particle over a visitor. MoodUp and MoodDown rotate the emitter to opposite
 * orientations, pick a material and call ChangeMood. ChangeMood sets the start values, rebuilds
 * the color, size and force-over-lifetime modules, and then plays. Because every module is rebuilt
 * on each call, the two moods differ only in rotation, material and the force along z. CheckInit
 * fetches the component references lazily, so the public methods still work when Awake has not
 * run.
 */
using UnityEngine;

public class MoodParticleController : MonoBehaviour
{
    private ParticleSystem moodParticleSystem;
    private ParticleSystemRenderer particleRenderer;
    
    private ParticleSystem.ColorOverLifetimeModule colorLifeTimeModule;
    private Gradient gradient;
    
    private ParticleSystem.SizeOverLifetimeModule sizeLifeTimeModule;
    private AnimationCurve sizeCurve;
    
    private ParticleSystem.ForceOverLifetimeModule forceLifeTimeModule;
    private AnimationCurve forceCurve;

    [SerializeField]
    private Material moodDownMaterial;
    [SerializeField]
    private Material moodUpMaterial;

    protected void Awake()
    {
        InitOnAwake();
    }
    
    /// <summary>
    /// Инициализация начальных зависимостей для обеспечения работы класса.
    /// </summary>
    private void InitOnAwake()
    {
        moodParticleSystem = GetComponent<ParticleSystem>();
        particleRenderer = GetComponent<ParticleSystemRenderer>();
    }

    /// <summary>
    /// Изменение цвета партикла.
    /// </summary>
    private void SetColorOverLifetime()
    {
        CheckInit();
        // Module structs are handles onto the particle system, so setting fields on this copy
        // changes the system itself.
        colorLifeTimeModule = moodParticleSystem.colorOverLifetime;
        colorLifeTimeModule.enabled = true;
        gradient = new Gradient();
        // Alpha runs from 1 at birth to 0 at death, so the particle fades out evenly over its
        // life.
        gradient.alphaKeys = new[]
        {
            new GradientAlphaKey(1, 0),
            new GradientAlphaKey(0, 1)
        };
        colorLifeTimeModule.color = new ParticleSystem.MinMaxGradient(gradient);
    }

    /// <summary>
    /// Изменение размера партикла.
    /// </summary>
    private void SetSizeOverLifetime()
    {
        CheckInit();
        sizeLifeTimeModule = moodParticleSystem.sizeOverLifetime;
        sizeLifeTimeModule.enabled = true;
        sizeCurve = new AnimationCurve();
        sizeCurve.AddKey(0f, 0.5f);
        sizeCurve.AddKey(1f, 2f);
        // The curve runs from 0.5 to 2 and is scaled by 1.2. With startSize 50, a particle is
        // drawn at 50*0.5*1.2 = 30 at birth and 50*2*1.2 = 120 at death.
        sizeLifeTimeModule.size = new ParticleSystem.MinMaxCurve(1.2f, sizeCurve);
    }

    /// <summary>
    /// Добавить скорость полета партикла.
    /// </summary>
    /// <param name="force"> Сила полета. </param>
    private void SetForceOverLifetime(float force)
    {
        CheckInit();
        forceLifeTimeModule = moodParticleSystem.forceOverLifetime;
        forceLifeTimeModule.enabled = true;
        forceCurve = new AnimationCurve();
        forceCurve.AddKey(0,0f);
        forceCurve.AddKey(1f, force);
        // Force along z ramps from 0 at birth to 1.5 times force at death. MoodUp's -150 therefore
        // ends at -225, and MoodDown's 0 applies no force at all.
        forceLifeTimeModule.z = new ParticleSystem.MinMaxCurve(1.5f, forceCurve);
    }

    /// <summary>
    /// Изменения настроения партикла.
    /// </summary>
    /// <param name="material"> Материал что необходимо использовать. </param>
    /// <param name="force">Сила с которой будет лететь.</param>
    private void ChangeMood(Material material, float force)
    {
        CheckInit();
        particleRenderer.material = material;
        moodParticleSystem.startDelay = 0.1f;
        moodParticleSystem.startLifetime = 1.5f;
        moodParticleSystem.startSpeed = 50f;
        moodParticleSystem.startSize = 50f;
        // Only one particle may be alive, so a repeated call shows a single icon rather than a
        // stack.
        moodParticleSystem.maxParticles = 1;
        SetColorOverLifetime();
        SetSizeOverLifetime();
        SetForceOverLifetime(force);
        moodParticleSystem.Play();
    }

    /// <summary>
    /// Показать перевернутый паразекет.
    /// </summary>
    public void MoodDown()
    {
        // Turns the emitter 180 degrees away from the MoodUp orientation, and passes no force.
        transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
        ChangeMood(moodDownMaterial, 0f);
    }

    /// <summary>
    /// Показать паразекет.
    /// </summary>
    public void MoodUp()
    {
        transform.localRotation = Quaternion.Euler(-90f, 0f, 0f);
        // Faces the emitter the other way and adds the negative z force so the particle is pushed
        // as it ages.
        ChangeMood(moodUpMaterial, -150);
    }

    /// <summary>
    /// Проверка референсов на ноль.
    /// </summary>
    private void CheckInit()
    {
        // Fills in any missing reference from the same GameObject; this runs before every module
        // change.
        if (moodParticleSystem == null)
        {
            moodParticleSystem = GetComponent<ParticleSystem>();
        }
        
        if (particleRenderer == null)
        {
            particleRenderer = GetComponent<ParticleSystemRenderer>();
        }
    }
}
