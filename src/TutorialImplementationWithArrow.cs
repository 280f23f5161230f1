using UnityEngine;


// <summary>
// Описывает туториал, в котором присутствует стрелка
// </summary>
public class TutorialImplementationWithArrow : TutorialImplementation 
{
}
