/*
 * Defines the search node for root records, built over FileRecord21 or FolderRecord2 depending on
 * FileSystemSyncView.IsInitialized. Its grammar mixes plain string fields, numeric comparison
 * fields, enumerated value fields, a boolean field and a remote-site navigation. Each descriptor
 * gets this node as its ContainingNode. Grammar switches between the full list and a reduced
 * Entries list according to the parser's pending-token state. The RemoteSiteRef. token makes
 * FindOperator create a detached RemoteSiteFilter, and CompileNode then routes the whole
 * expression through that nested filter instead of First.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;


namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class FileSystemRootFilter :SearchNode
    {



        /// <summary>
        /// Complete field list in the order Grammar returns it; '(' and '!' are appended last, and
        /// only for attached nodes.
        /// </summary>
        private ObservableCollection<FieldDescriptor > _fields ;

        /// <summary>
        /// A node created without arguments is attached, so it gets the grouping and negation
        /// entries.
        /// </summary>
        public FileSystemRootFilter ():this(false){}

        
        
        

        /// <summary>
        /// Record type chosen by the same flag that every descriptor in this constructor uses as
        /// its owning type.
        /// </summary>
        protected System.Type dataType = null;
        public FileSystemRootFilter (bool detached )
        {
            _fields  = new ObservableCollection<FieldDescriptor >();
			if (FileSystemSyncView.IsInitialized){
				dataType    =  typeof (FileRecord21);}
			else{
				dataType    =  typeof (FolderRecord2);}
        
            FieldDescriptor item ;
            {
                FieldDescriptor2 field ;
				if (FileSystemSyncView.IsInitialized){
			        field    =  new FieldDescriptor2(typeof (FileRecord21),typeof (string),"_2038906551","RootID",false,false);}
			    else{
			        field    =  new FieldDescriptor2(typeof (FolderRecord2),typeof (string),"_2038906551","RootID",false,false);}
             
                field.ContainingNode =this;
                item  = new FieldDescriptor ("_2038906551","RootID" , field);
                _fields.Add (item);
            }
            {
                ComparisonNode field ;
				if (FileSystemSyncView.IsInitialized){
	       	 		// The converter uses long.Parse, so "1024" becomes 1024L, while empty or
	       	 		// non-numeric text such as "1k" throws FormatException instead of yielding
	       	 		// null.
	       	 		field    =  new ComparisonNode(typeof (FileRecord21),typeof (long),"_430396452","AvailableSpace",false,false,v=>long.Parse(v) );}
	       	 	else{
	       	 		field    =  new ComparisonNode(typeof (FolderRecord2),typeof (long),"_430396452","AvailableSpace",false,false,v=>long.Parse(v) );}


                field.ContainingNode =this;
                item  = new FieldDescriptor ("_430396452","AvailableSpace" , (FieldMeta)field);
                _fields.Add (item);
            }
            {
                ComparisonNode field ;
				if (FileSystemSyncView.IsInitialized){
	       	 		// FreeSpace uses the same non-nullable long conversion as AvailableSpace and
	       	 		// RootSize.
	       	 		field    =  new ComparisonNode(typeof (FileRecord21),typeof (long),"__136334446","FreeSpace",false,false,v=>long.Parse(v) );}
	       	 	else{
	       	 		field    =  new ComparisonNode(typeof (FolderRecord2),typeof (long),"__136334446","FreeSpace",false,false,v=>long.Parse(v) );}


                field.ContainingNode =this;
                item  = new FieldDescriptor ("__136334446","FreeSpace" , (FieldMeta)field);
                _fields.Add (item);
            }
            {
                FieldDescriptor2 field ;
				if (FileSystemSyncView.IsInitialized){
			        field    =  new FieldDescriptor2(typeof (FileRecord21),typeof (string),"_337662738","PathSeparator",false,false);}
			    else{
			        field    =  new FieldDescriptor2(typeof (FolderRecord2),typeof (string),"_337662738","PathSeparator",false,false);}
             
                field.ContainingNode =this;
                item  = new FieldDescriptor ("_337662738","PathSeparator" , field);
                _fields.Add (item);
            }
            {
                ValueCriterion<string > field ;
				if (FileSystemSyncView.IsInitialized){
			        // The allowed values are fixed in this array. Both branches repeat the same
			        // three strings and differ only in record type, so adding a value means
			        // editing both arrays.
			        field    =  new ValueCriterion<string >(typeof (FileRecord21),typeof (string),"_45053195","RootFormat",false,false,new[] {
			            "NTFS","FAT32","OTHER"
			        },true);}
			    else{
			        field    =  new ValueCriterion<string >(typeof (FolderRecord2),typeof (string),"_45053195","RootFormat",false,false, new[] {
			            "NTFS","FAT32","OTHER"
			        },true);}

				// Wrapped gets a plain string descriptor for the same member name, built over the
				// same record type as the criterion under the same flag.
				if (FileSystemSyncView.IsInitialized){
                    field.Wrapped  = new FieldDescriptor2(typeof (FileRecord21),typeof (string),"_45053195","RootFormat",false,false);}
				else{
                    field.Wrapped  = new FieldDescriptor2(typeof (FolderRecord2),typeof (string),"_45053195","RootFormat",false,false);}
                field.ContainingNode =this;
                item  = new FieldDescriptor ("_45053195","RootFormat" , field);
                _fields.Add (item);
            }
            {
                BoolColumnCriterion field ;
				if (FileSystemSyncView.IsInitialized){
	       	 		// RootIsReady is the only boolean field in this grammar, and it uses its own
	       	 		// criterion type instead of a comparison node.
	       	 		field    =  new BoolColumnCriterion(typeof (FileRecord21),typeof (bool),"_420817314","RootIsReady",false,false );}
	       	 	else{
	       	 		field    =  new BoolColumnCriterion(typeof (FolderRecord2),typeof (bool),"_420817314","RootIsReady",false,false );}


                field.ContainingNode =this;
                item  = new FieldDescriptor ("_420817314","RootIsReady" , field);
                _fields.Add (item);
            }
            {
                FieldDescriptor2 field ;
				if (FileSystemSyncView.IsInitialized){
			        field    =  new FieldDescriptor2(typeof (FileRecord21),typeof (string),"__1554702445","RootName",false,false);}
			    else{
			        field    =  new FieldDescriptor2(typeof (FolderRecord2),typeof (string),"__1554702445","RootName",false,false);}
             
                field.ContainingNode =this;
                item  = new FieldDescriptor ("__1554702445","RootName" , field);
                _fields.Add (item);
            }
            {
                ComparisonNode field ;
				if (FileSystemSyncView.IsInitialized){
	       	 		field    =  new ComparisonNode(typeof (FileRecord21),typeof (long),"_1093615574","RootSize",false,false,v=>long.Parse(v) );}
	       	 	else{
	       	 		field    =  new ComparisonNode(typeof (FolderRecord2),typeof (long),"_1093615574","RootSize",false,false,v=>long.Parse(v) );}


                field.ContainingNode =this;
                item  = new FieldDescriptor ("_1093615574","RootSize" , (FieldMeta)field);
                _fields.Add (item);
            }
            {
                ValueCriterion<string > field ;
				if (FileSystemSyncView.IsInitialized){
			        // RootType lists seven allowed strings, which are again duplicated in both
			        // branches.
			        field    =  new ValueCriterion<string >(typeof (FileRecord21),typeof (string),"_766767337","RootType",false,false,new[] {
			            "CDRom","Fixed","Network","NoRootDirectory","Ram","Removable","RemoteVirtual"
			        },true);}
			    else{
			        field    =  new ValueCriterion<string >(typeof (FolderRecord2),typeof (string),"_766767337","RootType",false,false, new[] {
			            "CDRom","Fixed","Network","NoRootDirectory","Ram","Removable","RemoteVirtual"
			        },true);}

				if (FileSystemSyncView.IsInitialized){
                    field.Wrapped  = new FieldDescriptor2(typeof (FileRecord21),typeof (string),"_766767337","RootType",false,false);}
				else{
                    field.Wrapped  = new FieldDescriptor2(typeof (FolderRecord2),typeof (string),"_766767337","RootType",false,false);}
                field.ContainingNode =this;
                item  = new FieldDescriptor ("_766767337","RootType" , field);
                _fields.Add (item);
            }
            {
                FieldDescriptor2 field ;
				if (FileSystemSyncView.IsInitialized){
			        // RootLabel and RootPath pass true as the first flag, unlike the other plain
			        // string fields of this node.
			        field    =  new FieldDescriptor2(typeof (FileRecord21),typeof (string),"__298866115","RootLabel",true,false);}
			    else{
			        field    =  new FieldDescriptor2(typeof (FolderRecord2),typeof (string),"__298866115","RootLabel",true,false);}
             
                field.ContainingNode =this;
                item  = new FieldDescriptor ("__298866115","RootLabel" , field);
                _fields.Add (item);
            }
            {
                FieldDescriptor2 field ;
				if (FileSystemSyncView.IsInitialized){
			        field    =  new FieldDescriptor2(typeof (FileRecord21),typeof (string),"_1058252998","RootPath",true,false);}
			    else{
			        field    =  new FieldDescriptor2(typeof (FolderRecord2),typeof (string),"_1058252998","RootPath",true,false);}
             
                field.ContainingNode =this;
                item  = new FieldDescriptor ("_1058252998","RootPath" , field);
                _fields.Add (item);
            }
            // Navigation token with no metadata; IsKnownOperator and FindOperator compare against
            // this exact text, trailing dot included.
            item  = new FieldDescriptor ("__1528403422","RemoteSiteRef." , null );
            _fields.Add (item);
            {
                PropertyExpression field ;
				if (FileSystemSyncView.IsInitialized){
		 			// The related type follows the same flag: RemoteSiteRecord goes with
		 			// FileRecord21 and LegacyRemoteSiteRecord with FolderRecord2, the same pair
		 			// RemoteSiteFilter chooses between. Its member name is the one CompileNode
		 			// navigates through.
		 			field    =  new PropertyExpression(typeof (FileRecord21),typeof (RemoteSiteRecord),"__421688089","RemoteSiteRef",true,false );}
		 		else{
		 			field    =  new PropertyExpression(typeof (FolderRecord2),typeof (LegacyRemoteSiteRecord),"__421688089","RemoteSiteRef",true,false );}


                field.ContainingNode =this;
                item  = new FieldDescriptor ("__421688089","RemoteSiteRef" , field);
                _fields.Add (item);
            }
            // Grouping and negation entries come after all fields; a detached node omits both.
            if (detached ==false){
                item  = new FieldDescriptor ("","(" , null );
                item.Description = "Sub-expression";
                _fields.Add (item);
            }
            if (detached ==false){
                item  = new FieldDescriptor ("","!" , null );
                item.Description = "Not";
                _fields.Add (item);
            } 
            // While a token is pending, Grammar offers only this list: the sub-expression opener
            // for an attached node, and nothing for a detached one.
            Entries  = new ObservableCollection<FieldDescriptor >();
            if (detached ==false){
                item  = new FieldDescriptor ("","(" , null );
                item.Description = "Sub-expression";
                Entries.Add (item);
            } 
            IsDetached = detached;
        }


        private RemoteSiteFilter  _remoteSiteFilter =null;
        protected RemoteSiteFilter  RemoteSiteRef 
        {
            get{return _remoteSiteFilter ;}
            set{_remoteSiteFilter  = value;}
        }

        
        public override FilterExpression CreateNode ()
        {return new FileSystemRootFilter(){ Context = Context};}


        public override SearchNode CreateChild (bool isRoot )
        {return new FileSystemRootFilter (){ Context = Context , IsRoot = isRoot};}

        

        public override ObservableCollection<FieldDescriptor >   Grammar

        {get{ 
        // Because && binds tighter than ||, a pending open token always selects Entries. A plain
        // pending token selects Entries only when no group is open; otherwise the full field list
        // is returned.
        if (PendingOpenToken != null || PendingToken != null && IsOpenGroup == false) return Entries;
            return _fields;}}


        public override  bool IsKnownOperator(string  token ){

            // Only the remote-site navigation counts as an operator; field names such as RootName
            // return false.
            return token == "RemoteSiteRef.";
        }



        public override FilterExpression FindOperator(string  token ){
            
            switch (token )
            {
                case "RemoteSiteRef.":
                    // The nested filter is created detached with RootNode pointing back here and
                    // is cached, so later calls return the same instance.
                    if (RemoteSiteRef == null)
                    {RemoteSiteRef  = new RemoteSiteFilter (true);
                    RemoteSiteRef .RootNode  = this;}
                    return RemoteSiteRef ;
            }
            
            return null ;
        }





        public override Expression CompileNode (Expression source ,Expression reference ,bool describe ,out string description )
        {
            // Once the remote-site filter exists, the whole node compiles through it and First is
            // not consulted; without it, compilation goes to First.
            if (_remoteSiteFilter !=null)
            {
                // Source and reference both step into the same member so the nested filter
                // compares matching objects; a null reference is passed on unchanged.
                if (reference !=null)reference  =Expression.PropertyOrField(reference ,"__421688089");
                string subDescription;
                var result  =_remoteSiteFilter .ToExpression(Expression.PropertyOrField(source,"__421688089"),reference ,describe ,out subDescription );
                // MemberAccessFmt nests the sub-description inside the localized RemoteSiteRef
                // name; the description is empty when describe is false.
                description =describe ? String.Format (StringResources.MemberAccessFmt,QueryParser.GetResourceString("RemoteSiteRef", null),subDescription ):"";
                return result ;
            }return First.ToExpression(source ,reference ,describe ,out description );
        }

    }






}
