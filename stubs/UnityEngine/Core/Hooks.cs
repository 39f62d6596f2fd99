// Stand-in hooks between folders: the parts of Physics, Animator and AudioSource that the frame loop calls; stubs/UnityEngine/Physics and Media implement them.
namespace UnityEngine
{
	public static partial class Physics
	{
		static partial void OnStep();
		static partial void OnClear();
		internal static void Step() => OnStep();
		internal static void Clear() => OnClear();
	}

	public partial class Animator : Behaviour
	{
		static partial void OnStepAll();
		internal static void StepAll() => OnStepAll();
	}

	public partial class AudioSource : Behaviour
	{
		static partial void OnStepAll();
		internal static void StepAll() => OnStepAll();
	}
}
