internal sealed partial class ChunkEncoder
{
	/// <summary>
	/// Chosen by SetMode and read by Process to pick one of the three processing paths; it has no
	/// meaning before SetMode runs.
	/// </summary>
	private ProcessMode mode;
	private ImageHeader header;
	/// <summary>
	/// One row buffer per component slot, with room for ten slots; the constructor fills only the
	/// first header.her of them, so the rest stay null.
	/// </summary>
	private byte[][][] buffers=new byte[10][][];
	/// <summary>
	/// True while rows filled by header.KA.Z are still being handed to header.TA.Z; a new fill is
	/// attempted only when it is false.
	/// </summary>
	private bool bufferFull;
	/// <summary>
	/// whichIndices selects the current set in indices (0 or 1); ProcessContext flips it with XOR
	/// after each completed first pass.
	/// </summary>
	private int rowGroupCounter,whichIndices;
	/// <summary>
	/// Two alternating sets of per-component row index arrays, allocated and used only when
	/// header.rA.Z() is true.
	/// </summary>
	private int[][][] indices=new int[][][]{new int[10][],new int[10][]};
	/// <summary>
	/// Step within a context pass: 0 sets up the limits, 1 emits groups 0 to header.tA-1, and 2
	/// emits the one held-back group after the next fill.
	/// </summary>
	private int contextState;
	private int rowGroupsAvailable;
	/// <summary>
	/// Counts only the fills that succeed. A value of 1 triggers the wraparound setup, and
	/// header.MA triggers the bottom padding.
	/// </summary>
	private int rowCounter;
	/// <summary>
	/// Set to each component's rowGroup, so every index view starts past the leading pad entries.
	/// </summary>
	private int[] offsets=new int[10];
	/// <summary>
	/// In context mode the buffers get header.tA+2 row groups instead of header.tA. For example,
	/// y()*m = 16 and header.tA = 8 give rowGroup 2, and so 20 rows instead of 16. A header.tA
	/// below 2 is reported through header.Z first.
	/// </summary>
	public ChunkEncoder(ImageHeader header){this.header=header;int rows=header.tA;
	            if(header.rA.Z()){if(header.tA<2)header.Z(Fm.NotImplemented);AllocateIndices();
	            rows=header.tA+2;}for(int component=0;component<header.her;component++){int rowGroup=header.llp()[component].y()*header.llp()[component].m/header.tA;
	            buffers[component]=Lm.hzz(header.llp()[component].t()*header.llp()[component].e,rowGroup*rows);}}
	/// <summary>
	/// PassThrough resets the counters and chooses context or simple processing. Context mode runs
	/// MakeIndices here because ProcessContext reads indices straight away. CrankDest changes only
	/// the mode and leaves every counter as it was.
	/// </summary>
	public void SetMode(aE bufferMode){switch(bufferMode){
	            case aE.PassThrough:
	            if(header.rA.Z()){mode=ProcessMode.ContextRows;MakeIndices();whichIndices=0;contextState=0;rowCounter=0;}else mode=ProcessMode.Simple;
	            bufferFull=false;rowGroupCounter=0;
	            break;
	            case aE.CrankDest:
	            mode=ProcessMode.CrankPost;break;
	            default:header.Z(Fm.BadBufferMode);
	            break;}}
	public void Process(byte[][] output,ref int outputRow,int maxRows)
	{switch(mode){
	            case ProcessMode.Simple:
	            ProcessSimple(output,ref outputRow,maxRows);break;
	            case ProcessMode.ContextRows:
	            ProcessContext(output,ref outputRow,maxRows);break;
	            case ProcessMode.CrankPost:
	            ProcessCrank(output,ref outputRow,maxRows);break;
	            default:header.Z(Fm.NotImplemented);break;}}
	/// <summary>
	/// Views buffers directly, with null index arrays and offset 0, over all ten slots. If
	/// header.KA.Z returns 0, it returns with no output so the next call retries. Once
	/// rowGroupCounter reaches header.tA, the buffer is marked free for the next fill.
	/// </summary>
	private void ProcessSimple(byte[][] output,ref int outputRow,int maxRows)
	{RowBuffer[] rows=new RowBuffer[10];int rowGroups;
	            for(int component=0;component<10;component++)
	            {rows[component]=new RowBuffer();rows[component].Z(buffers[component],(int[])null,0);}
	            if(!bufferFull){if((int)header.KA.Z(rows)==0)return;bufferFull=true;}
	            rowGroups=header.tA;header.TA.Z(rows,ref rowGroupCounter,rowGroups,output,ref outputRow,maxRows);if(rowGroupCounter>=rowGroups){bufferFull=false;rowGroupCounter=0;}}
	private void ProcessContext(byte[][] output,ref int outputRow,int maxRows)
	{RowBuffer[] rows=new RowBuffer[header.her];
	            for(int component=0;component<header.her;component++)
	            {rows[component]=new RowBuffer();rows[component].Z(buffers[component],indices[whichIndices][component],offsets[component]);}
	            // rowCounter increases only when a fill succeeds, so a retry after a 0 return does
	            // not count twice.
	            if(!bufferFull){if((int)header.KA.Z(rows)==0)return;bufferFull=true;rowCounter++;}
	            // State 2 emits the held-back group using the newly filled rows. It returns early
	            // if the output fills before that group is done.
	            if(contextState==2){header.TA.Z(rows,ref rowGroupCounter,rowGroupsAvailable,output,ref outputRow,maxRows);
	            // After state 2 finishes, a full output stops here and leaves state 0 for the next
	            // call, so no output rows are overrun.
	            if(rowGroupCounter<rowGroupsAvailable)return;contextState=0;if(outputRow>=maxRows)return;}
	            // On the last fill (rowCounter equal to header.MA), SetBottomIndices pads past the
	            // final row and lowers rowGroupsAvailable below header.tA-1.
	            if(contextState==0){rowGroupCounter=0;rowGroupsAvailable=header.tA-1;if(rowCounter==header.MA)SetBottomIndices();contextState=1;}
	            if(contextState==1)
	            {header.TA.Z(rows,ref rowGroupCounter,rowGroupsAvailable,output,ref outputRow,maxRows);
	            // Setting the counter to header.tA+1 and the limit to header.tA+2 makes state 2
	            // emit exactly one group. The wraparound entries are set once, after the first
	            // pass, before the index sets are swapped.
	            if(rowGroupCounter<rowGroupsAvailable)return;if(rowCounter==1)SetWraparoundIndices();whichIndices^=1;bufferFull=false;rowGroupCounter=header.tA+1;
	            rowGroupsAvailable=header.tA+2;contextState=2;}}
	/// <summary>
	/// Passes null rows with a counter and limit of 0, so header.TA.Z works only on its own state
	/// and the output.
	/// </summary>
	private void ProcessCrank(byte[][] output,ref int outputRow,int maxRows){int unused=0;header.TA.Z((RowBuffer[])null,ref unused,0,output,ref outputRow,maxRows);}
	/// <summary>
	/// Each array holds rows+4 groups of entries: rows+2 real groups plus one pad group at each
	/// end. MakeIndices fills positions rowGroup through rowGroup*(rows+3)-1, and the wraparound
	/// code fills both pads.
	/// </summary>
	private void AllocateIndices(){
	            int rows=header.tA;for(int component=0;component<header.her;component++){int rowGroup=header.llp()[component].y()*header.llp()[component].m/header.tA;
	            indices[0][component]=new int[rowGroup*(rows+4)];indices[1][component]=new int[rowGroup*(rows+4)];offsets[component]=rowGroup;}}
	/// <summary>
	/// Both sets start as the identity shifted by rowGroup. In the second set, the last two real
	/// groups and the two after them swap places. For example, rows=8 and rowGroup=1 give
	/// first[1..10]=0..9 and first[0]=0, and second[7..10]=8,9,6,7.
	/// </summary>
	private void MakeIndices()
	{int rowGroup,component,row,extra;
	            int rows=header.tA;for(component=0;component<header.her;component++){
	            rowGroup=header.llp()[component].y()*header.llp()[component].m/header.tA;
	            int index;
	            int[] first=indices[0][component],second=indices[1][component];for(row=0;row<rowGroup*(rows+2);row++){
	            first[row+rowGroup]=row;second[row+rowGroup]=row;}
	            for(extra=0;extra<rowGroup*2;extra++){
	            second[rowGroup*(rows-1)+extra]=rowGroup*rows+extra;second[rowGroup*(rows+1)+extra]=rowGroup*(rows-2)+extra;}
	            for(index=0;index<rowGroup;index++)
	            first[index]=first[rowGroup];}}
	/// <summary>
	/// Each leading pad copies the last real group (position rows+2), and each trailing pad copies
	/// the first real group. With rows=8 and rowGroup=1, first[0] becomes first[10]=9 and first[11]
	/// becomes first[1]=0.
	/// </summary>
	private void SetWraparoundIndices(){
	            int index,component;int rows=header.tA;for(component=0;component<header.her;component++){int rowGroup=header.llp()[component].y()*header.llp()[component].m/header.tA;
	            int[] first=indices[0][component],second=indices[1][component];for(index=0;index<rowGroup;index++){
	            first[index]=first[rowGroup*(rows+2)+index];second[index]=second[rowGroup*(rows+2)+index];
	            first[rowGroup*(rows+3)+index]=first[index+rowGroup];second[rowGroup*(rows+3)+index]=second[index+rowGroup];}}}
	/// <summary>
	/// rowsLeft is the component's p modulo groupSize, taken as the whole groupSize when it divides
	/// exactly. The 2*rowGroup entries after the last real row repeat that row's index. For
	/// example, groupSize=16, header.tA=8 and p=100 give rowGroup 2 and rowsLeft 4. Positions 6 to
	/// 9 then copy position 5, and component 0 sets rowGroupsAvailable=(4-1)/2+1=2.
	/// </summary>
	private void SetBottomIndices(){for(int component=0;component<header.her;component++){int rowsLeft,rowGroup,index;
	            int groupSize=header.llp()[component].y()*header.llp()[component].m;rowGroup=groupSize/header.tA;rowsLeft=header.llp()[component].p%groupSize;
	            if(rowsLeft==0)rowsLeft=groupSize;if(component==0)rowGroupsAvailable=(rowsLeft-1)/rowGroup+1;
	            for(index=0;index<rowGroup*2;index++)
	            indices[whichIndices][component][rowsLeft+index+rowGroup]=indices[whichIndices][component][rowsLeft-1+rowGroup];}}
}
