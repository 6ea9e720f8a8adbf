using TPO.State;
using TPO.Config;

namespace v0
{
	partial class StateItemDlmsV1Elpl
	{
		public static unsafe StateItem GetItem(int idItem)
		{
            StateItem result = new StateItem(idItem, 5122, true);
			ElPlCondSchemeEditor elPlCondSchemeEditor = new ElPlCondSchemeEditor();
			
            for (int i = 0; i < 4; i++)
				elPlCondSchemeEditor.AddItem(5113 + i, 1L);
			
            result.AddViewer(elPlCondSchemeEditor);
			result.AddViewer(new StateRangeStateValueEditor(1L, 100L));
			StateGroup stateGroup = new StateGroup(5122);
			stateGroup.AddValue(5123);
			stateGroup.AddValue(5121);

            StateParametr stateParametrLevelPhase = new StateParametr(5111, -1);
			stateParametrLevelPhase.AddViewer(0);
			stateParametrLevelPhase.AddViewer(1);

            StateParametr stateParametrDelay = new StateParametr(5112, -1);
			stateParametrDelay.AddViewer(0);
			stateParametrDelay.AddViewer(1);

			stateGroup.AddParametr(stateParametrLevelPhase);
			stateGroup.AddParametr(stateParametrDelay);
			stateGroup.OnGetGroupValue += new StateGroup.GetGroupValueExecute(GetELPLState_EventExecute);
			result.AddGroup(stateGroup);
			return result;
		}
	};
};
