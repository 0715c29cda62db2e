// Stand-in for Interop.EAPLib, the COM interop of the PLM system, which cannot be had here: the
// members CardModal calls, over a local SQLite database through Mono.Data.Sqlite.
using System;

namespace Interop.EAPLib
{
    public interface ICxDalDatabase
    {
        void initialize_sql(string sql);
        void execute_sql();
        bool is_eof();
        void move_next();
        int get_record_count();
        object get_field(string name);
        void begin_trans();
        void commit_trans();
        void rollback_trans();
    }
    public interface ICxPropertySet
    {
        void define_property(string name, ref object value);
        bool is_property_defined(string name);
        object get_property_value(string name);
    }
    public interface ICxOtlObject { }
    public interface ICxOtlLink : ICxOtlObject { }
    public interface ICxOtlIdentifierObject { void set_id(uint id); uint get_id(); }
    public interface ICxOtlPersistObject { void store(); void update(); }
    public interface ICxOtlAttribute { ICxPropertySet info { get; set; } void set_info(CxPropertySet value); }
    public interface ICxOtlObjectFactory { object raw_create(string className); }

    public class CxPropertySet : ICxPropertySet
    {
        public void define_property(string name, ref object value) { throw new NotImplementedException(); }
        public bool is_property_defined(string name) { throw new NotImplementedException(); }
        public object get_property_value(string name) { throw new NotImplementedException(); }
    }
    public class CxOtlObjectFactory : ICxOtlObjectFactory
    {
        public object raw_create(string className) { throw new NotImplementedException(); }
    }
    public class CxOtlLinkFactory
    {
        public ICxOtlLink create(ref object reserved, ICxOtlObject a, string roleA, ICxOtlObject b, string roleB) { throw new NotImplementedException(); }
    }
}
