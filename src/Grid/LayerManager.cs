using System.Collections.Generic;
using UnityEngine;

namespace President.Grid
{
	/// <summary>
	/// Which layers the grid camera draws and how strongly the city is dimmed, by situation: normal
	/// play, placing buildings, a character's message, the first appearance of the city, and GUI
	/// screens over the city. The GUI situation is pushed on top and popped off again.
	/// </summary>
	public class LayerManager : SingletonBehaviour<LayerManager>
	{
		public static readonly int GameUI = LayerMask.NameToLayer("GameUI");
		public static readonly int Grid = LayerMask.NameToLayer("Grid");
		public static readonly int GridBG = LayerMask.NameToLayer("GridBG");

		/// <summary>A situation: the layers the grid camera draws and the dimming of the city.</summary>
		public abstract class Mode
		{
			public abstract int cullingMask { get; }
			public virtual float dim { get { return 0f; } }
		}

		public class Normal : Mode
		{
			public override int cullingMask { get { return (1 << Grid) | (1 << GridBG); } }
		}

		/// <summary>Placing or moving: the city is drawn a little darker than the ghost.</summary>
		public class Plotting : Mode
		{
			public override int cullingMask { get { return (1 << Grid) | (1 << GridBG); } }
			public override float dim { get { return 0.2f; } }
		}

		/// <summary>A character talks: the city is dimmed behind the message.</summary>
		public class Message : Mode
		{
			public override int cullingMask { get { return (1 << Grid) | (1 << GridBG); } }
			public override float dim { get { return 0.5f; } }
		}

		/// <summary>The city appears for the first time.</summary>
		public class InitialEffect : Mode
		{
			public override int cullingMask { get { return (1 << Grid) | (1 << GridBG); } }
		}

		/// <summary>A GUI screen covers the city: only the ground is still drawn.</summary>
		public class GUI : Mode
		{
			public override int cullingMask { get { return 1 << GridBG; } }
			public override float dim { get { return 0.5f; } }
		}

		private Mode m_base = new Normal();
		private readonly Stack<Mode> m_pushed = new Stack<Mode>();

		private Mode current { get { return m_pushed.Count > 0 ? m_pushed.Peek() : m_base; } }

		public void NormalMode()
		{
			SetBase(new Normal());
		}

		public void PlottingMode()
		{
			SetBase(new Plotting());
		}

		public void MessageMode()
		{
			SetBase(new Message());
		}

		public void InitialEffectMode()
		{
			SetBase(new InitialEffect());
		}

		/// <summary>Puts a situation on top of the current one until Pop.</summary>
		public void Push<T>() where T : Mode, new()
		{
			m_pushed.Push(new T());
			Apply();
		}

		public void Pop()
		{
			if (m_pushed.Count > 0) m_pushed.Pop();
			Apply();
		}

		private void SetBase(Mode mode)
		{
			m_base = mode;
			Apply();
		}

		private void Apply()
		{
			var mode = current;
			var gridCamera = SingletonBehaviour<GridCamera>.Instance;
			if (gridCamera != null && gridCamera.camera != null)
			{
				gridCamera.camera.cullingMask = mode.cullingMask;
			}
			Shader.SetGlobalFloat("_PresidentGridDim", mode.dim);
		}
	}
}
