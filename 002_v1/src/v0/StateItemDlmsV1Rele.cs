using TPO.State;
using TPO.Config;

namespace v0
{
	partial class StateItemDlmsV1Rele
	{
		public static unsafe StateItem GetItem(int idItem)
		{                
            StateItem result = new StateItem(idItem, 3850, true);
            ReleStateEditor releEditor = new ReleStateEditor();
			for (int i = 0; i < 2; i++)
				releEditor.AddItem(i + 3851, 1L);

            releEditor.AddItem(3854, 1L);
            result.AddViewer(releEditor);

            StateGroup stateGroup = new StateGroup(3850);
            stateGroup.AddValue(6002);

            for (int j = 0; j < 4; j++)
            {
                StateParametr stateParametrState = new StateParametr(j + 3101, 0);
                stateParametrState.AddViewer(0);
                stateGroup.AddParametr(stateParametrState);
			}

			stateGroup.OnGetGroupValue += new StateGroup.GetGroupValueExecute(GetRele_EventExecute);
			result.AddGroup(stateGroup);
			return result;
		}
	};        

	class ReadValue
	{
		public string Param;
		public string Value;
		public ReadValue(string param, string value)
		{
			Param = param; 
			Value = value;
		}
		public ReadValue()
		{
			string empty = "";
			Param = empty;
			Value = empty;
		}
	}
};
