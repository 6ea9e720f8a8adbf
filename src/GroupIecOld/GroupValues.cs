/*
 * Keeps parameter/value pairs as a flat list of GroupValue records. Each record carries a
 * parameter name, a ParamIndex, a ValueIndex and a result code. AddParam opens a parameter and
 * AddValue appends values to it, and AddValue relies on the last record belonging to that
 * parameter, so calls must come in that order. Lookups scan the list in order and return the first
 * match, and AddRange merges another collection while renumbering ValueIndex per name. The static
 * GetCirclReadParam splits an index range into read chunks and writes them to a caller-supplied
 * buffer.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace GroupIecOld
{
	public class GroupValues : IDisposable
	{
		public GroupValues() {
			this.GroupValueItems = new List<GroupValue>();
		}

		/// <summary>
		/// A_0 true (as passed by Dispose()) runs OnDispose, false runs OnFinalize; both only empty
		/// the list.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0) {
			if (A_0) {
				this.OnDispose();
			} else {
				this.OnFinalize();
			}
		}

		public void Dispose() {
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void OnFinalize() {
			this.GroupValueItems.Clear();
		}

		private void OnDispose() {
			this.GroupValueItems.Clear();
		}

		public int Count() {
			return this.GroupValueItems.Count;
		}

		public void Add(int result, int ParamIndex, string Param, int ValueIndex, string Value) {
			GroupValue groupValue = new GroupValue();
			groupValue.result = result;
			groupValue.Param = Param;
			groupValue.ParamIndex = ParamIndex;
			groupValue.ValueIndex = ValueIndex;
			groupValue.Value = Value;
			this.GroupValueItems.Add(groupValue);
		}

		/// <summary>
		/// Starts a parameter with a placeholder record. ParamIndex is the record's list position,
		/// not a count of parameters, and ValueIndex -1 marks that no value has been added yet.
		/// </summary>
		public void AddParam(string Param) {
			int num = this.GroupValueItems.Count;
			this.Add(0, num, Param, -1, "");
		}

		/// <summary>
		/// Works on the last record, so AddParam must come first, and an empty list throws
		/// ArgumentOutOfRangeException. A placeholder is filled in as value 0; otherwise a new
		/// record copies its name and ParamIndex with the next ValueIndex. Example: AddParam("P")
		/// at Count 3 gives {3,-1}; AddValue("a") turns it into {3,0,"a"}; AddValue("b") appends
		/// {3,1,"b"}. Always returns 0.
		/// </summary>
		public int AddValue(string Value) {
			int num = this.GroupValueItems.Count - 1;
			GroupValue groupValue = this.GroupValueItems[num];
			int num2 = groupValue.ValueIndex;
			if (num2 >= 0) {
				this.Add(0, groupValue.ParamIndex, groupValue.Param, num2 + 1, Value);
			} else {
				this.GroupValueItems[num].result = 0;
				this.GroupValueItems[num].ValueIndex = 0;
				this.GroupValueItems[num].Value = Value;
			}
			return 0;
		}

		public void Clear() {
			this.GroupValueItems.Clear();
		}

		public int GetParamIndex(string Param) {
			int i = 0;
			if (0 < this.GroupValueItems.Count) {
				do {
					if (this.GroupValueItems[i].Param == Param) {
						return i;
					}
					i++;
				}
				while (i < this.GroupValueItems.Count);
			}
			return -1;
		}

		/// <summary>
		/// Returns 0 and sets Param from the first record with this ParamIndex; returns 160 and
		/// leaves Param untouched when none matches.
		/// </summary>
		public int GetParam(int Index, ref string Param) {
			int i = 0;
			if (0 < this.GroupValueItems.Count) {
				do {
					if (this.GroupValueItems[i].ParamIndex == Index) {
						Param = this.GroupValueItems[i].Param;
						return 0;
					}
					i++;
				}
				while (i < this.GroupValueItems.Count);
			}
			return 160;
		}

		public void Show() {
			string value = "";
			int i = 0;
			if (0 < this.GroupValueItems.Count) {
				do {
					value = value + this.GroupValueItems[i].Param;
					value += "-";
					value = value + this.GroupValueItems[i].Value;
					value += "\r\n";
					i++;
				}
				while (i < this.GroupValueItems.Count);
			}
		}

		/// <summary>
		/// Counts records sharing this ParamIndex, which is the parameter's number of values; a
		/// lone placeholder also counts as 1.
		/// </summary>
		public int GetParamCount(int Index) {
			int num = 0;
			int i = 0;
			if (0 < this.GroupValueItems.Count) {
				do {
					if (this.GroupValueItems[i].ParamIndex == Index) {
						num++;
					}
					i++;
				}
				while (i < this.GroupValueItems.Count);
			}
			return num;
		}

		/// <summary>
		/// Appends the other collection's record objects themselves and rewrites each one's
		/// ValueIndex, so the change is also seen through group. The new ValueIndex is the count of
		/// same-named records already here: with two "P" records present, incoming "P" records get
		/// 2, then 3. ParamIndex is kept.
		/// </summary>
		public void AddRange(GroupValues group) {
			int i = 0;
			if (0 < group.GroupValueItems.Count) {
				do {
					GroupValue item = group.GroupValueItems[i];
					item.ValueIndex = this.GetValuesCount(item.Param);
					this.GroupValueItems.Add(item);
					i++;
				}
				while (i < group.GroupValueItems.Count);
			}
		}

		public int GetValuesCount(string Param) {
			int num = 0;
			int i = 0;
			if (0 < this.GroupValueItems.Count) {
				do {
					if (this.GroupValueItems[i].Param == Param) {
						num++;
					}
					i++;
				}
				while (i < this.GroupValueItems.Count);
			}
			return num;
		}

		public string GetValues(string Param, int ValueIndex) {
			for (int i = 0; i < this.GroupValueItems.Count; i++) {
				if (this.GroupValueItems[i].Param == Param && this.GroupValueItems[i].ValueIndex == ValueIndex) {
					return this.GroupValueItems[i].Value;
				}
			}
			return "";
		}

		/// <summary>
		/// Returns true (error) when no record has this name. Otherwise the first record with the
		/// name decides if it is value 0 with a nonzero result (true), or if its ValueIndex equals
		/// ValueNumber (result != 0).
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool IsErrorInValue(string Param, int ValueNumber) {
			int i = 0;
			if (0 < this.GroupValueItems.Count) {
				do {
					if (this.GroupValueItems[i].Param == Param) {
						if (this.GroupValueItems[i].ValueIndex == 0 && this.GroupValueItems[i].result != 0) {
							return true;
						}
						if (this.GroupValueItems[i].ValueIndex == ValueNumber) {
							return this.GroupValueItems[i].result != 0;
						}
					}
					i++;
				}
				while (i < this.GroupValueItems.Count);
			}
			return true;
		}

		/// <summary>
		/// Walks indexes from Last+1 down to 1, then from max down to Last+2, and cuts them into
		/// chunks of up to ReadCount. Each chunk becomes an 8-byte entry in reads: its lowest index
		/// at offset 0 and its length at offset 4. A chunk also closes at index 1 or Last+2, and
		/// *cntread receives the number of entries. Example: Last 4, ReadCount 2, max 7 gives
		/// (4,2),(2,2),(1,1),(6,2) and a count of 4, so reads must hold that many entries.
		/// </summary>
		public static unsafe void GetCirclReadParam(ReadCirclBuf* reads, int Last, int ReadCount, int max, int* cntread) {
			int num = 0;
			int num2 = 0;
			int i = Last + 1;
			if (0 < i) {
				do {
					num++;
					if (num >= ReadCount || (i == 1 && 0 < num)) {
						*(int*)((long)num2 * 8L + (long)((ulong)((long)reads))) = i;
						*(int*)((long)((ulong)((long)reads)) + (long)num2 * 8L + 4L) = num;
						num = 0;
						num2++;
					}
					i--;
				}
				while (0 < i);
			}
			int j = max;
			if (max > Last + 1) {
				do {
					num++;
					if (num >= ReadCount || (j == Last + 2 && 0 < num)) {
						*(int*)((long)num2 * 8L + (long)((ulong)((long)reads))) = j;
						*(int*)((long)((ulong)((long)reads)) + (long)num2 * 8L + 4L) = num;
						num = 0;
						num2++;
					}
					j--;
				}
				while (j > Last + 1);
			}
			*cntread = num2;
		}

		private List<GroupValue> GroupValueItems;
	}
}
