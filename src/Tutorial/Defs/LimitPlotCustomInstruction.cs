/*
 * Restricts building placement during the tutorial. Execute resolves the message key, locks the
 * LIMIT_PLOT_CUSTOM feature and registers this instance as the grid facade's placement limiter.
 * The limiter reads the matcher list, the OR flag and the resolved message through the public
 * properties.
 */
namespace President.Tutorial.Defs
{
	using System.Collections.Generic;
	using President.Models;

	[SubClass(TutorialInstructionType.LIMIT_PLOT_CUSTOM)]
	[Describe("システム/特定の条件を満たす場合にのみ配置可能にする")]
	public class LimitPlotCustomInstruction : TutorialInstruction
	{
		[SerializableField("buildings")]
		private List<BuildingMatcher> m_buildings;

		/// <summary>
		/// Labelled as the OR condition for the matcher list.
		/// </summary>
		[SerializableField("isOrCondition", "OR条件")]
		private bool m_isOrCondition;
		[SerializableField("msg", "メッセージキー")]
		private LangEntry.Ref m_message;

		public List<BuildingMatcher> buildings
		{
			get
			{
				return m_buildings;
			}
		}

		public bool isOrCondition
		{
			get
			{
				return m_isOrCondition;
			}
		}

		/// <summary>
		/// Null until Execute resolves the message key.
		/// </summary>
		public string message
		{
			get;
			private set;
		}

		public override void Execute(TutorialController controller)
		{
			message = controller.ResolveMessage(m_message);
			controller.LockFeature(FeatureType.LIMIT_PLOT_CUSTOM);
			Grid.GridFacade.Instance.features.limiter = this;
		}
	}
}
